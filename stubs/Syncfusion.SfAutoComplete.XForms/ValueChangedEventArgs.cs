// Stand-in for the Syncfusion SfAutoComplete package (assembly and namespace
// Syncfusion.SfAutoComplete.XForms), which no registry here serves. The project uses only the
// arguments of the control's ValueChanged event (handlers read Value), not the control itself.
using System;

namespace Syncfusion.SfAutoComplete.XForms
{
    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(string value)
        {
            Value = value;
        }

        /// <summary>The text now in the control.</summary>
        public string Value { get; }
    }
}
