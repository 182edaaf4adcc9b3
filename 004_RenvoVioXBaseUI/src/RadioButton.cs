/*
 * Builds radio-button items for a struct or enum type T and keeps their selection in step with one
 * bindable SelectedValue. The manager's constructor lists T's choices and makes one item per
 * choice, with a spaced display name and a command. A tapped command writes its value to
 * SelectedValue. The property's change callback then sets IsSelected on every item to whether its
 * value equals the new one.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows.Input;
using Xamarin.Forms;

namespace RenvoVio.X.Base.UI
{
    /// <summary>
    /// One selectable choice; only the manager sets IsSelected, which goes through the base class's
    /// SetProperty.
    /// </summary>
    public class RadioButtonItem<T> : ViewModelBase where T : struct
    {
        bool isSelected;

        internal RadioButtonItem(string name, T value, ICommand command, bool isSelected)
        {
            Name = name;
            Value = value;
            Command = command;
            IsSelected = isSelected;
        }

        public string Name { get; private set; }

        public T Value { get; private set; }

        public ICommand Command { get; private set; }

        public bool IsSelected
        {
            get { return isSelected; }
            internal set
            {
                SetProperty(ref isSelected, value);
            }
        }
    }

    public class RadioButtonManager<T> : BindableObject where T : struct
    {
        /// <summary>
        /// TwoWay by default, so a tap flows back to the bound source. The callback runs only when
        /// the value actually changes. It compares with Equals, so the items whose value equals the
        /// new one end up selected and all others are cleared.
        /// </summary>
        public static readonly BindableProperty SelectedValueProperty =
            BindableProperty.Create(
                "SelectedValue", typeof(T), typeof(RadioButtonManager<T>), default(T), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var picker = (RadioButtonManager<T>)bindable;

                    foreach (var item in picker.Items)
                    {
                        item.IsSelected = item.Value.Equals((T)newValue);
                    }
                });

        /// <summary>
        /// Shared buffer reused by BreakUpCamelCase, which clears it at the start of each call.
        /// </summary>
        System.Text.StringBuilder stringBuilder;

        public RadioButtonManager()
        {
            stringBuilder = new System.Text.StringBuilder();

            string[] names = null;
            T[] values = null;

            // Check if T is an enum or struct
            if (typeof(T).GetTypeInfo().IsEnum)
            {
                names = Enum.GetNames(typeof(T));
                values = (T[])Enum.GetValues(typeof(T));
            }
            else
            {
                // T is a struct, gather all static public members of type T

                var nameList = new List<string>();
                var valueList = new List<T>();

                // For other structs, the choices are the public static fields of type T, followed
                // by the readable public static properties of type T, in reflection order.
                foreach (var field in typeof(T).GetTypeInfo().DeclaredFields)
                {
                    if (field.IsPublic && field.IsStatic && field.FieldType == typeof(T))
                    {
                        nameList.Add(field.Name);
                        valueList.Add((T)field.GetValue(null));
                    }
                }

                foreach (var property in typeof(T).GetTypeInfo().DeclaredProperties)
                {
                    var getter = property.GetMethod;
                    if (getter.IsPublic && getter.IsStatic && getter.ReturnType == typeof(T) && property.CanRead)
                    {
                        nameList.Add(getter.Name);
                        valueList.Add((T)property.GetValue(null));
                    }
                }

                names = nameList.ToArray();
                values = valueList.ToArray();
            }

            Items = new List<RadioButtonItem<T>>();

            for (int i = 0; i < names.Length; i++)
            {
                // SelectedValue still holds default(T) here, so any item equal to default(T)
                // starts selected. Command<T> hands its parameter to TapCommand.
                var item = new RadioButtonItem<T>(BreakUpCamelCase(names[i]), values[i], new Command<T>(TapCommand), values[i].Equals(this.SelectedValue));
                Items.Add(item);
            }
        }

        /// <summary>
        /// Inserts a space before each uppercase letter except the first character: e.g.
        /// "MuscularObesity" becomes "Muscular Obesity" and "BFM" becomes "B F M".
        /// </summary>
        private string BreakUpCamelCase(string name)
        {
            stringBuilder.Clear();
            int index = 0;
            foreach (var ch in name)
            {
                if (index != 0 && char.IsUpper(ch))
                {
                    stringBuilder.Append(' ');
                }
                stringBuilder.Append(ch);
                index++;
            }
            return stringBuilder.ToString();
        }

        public T SelectedValue
        {
            get { return (T)GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        public IList<RadioButtonItem<T>> Items { get; private set; }

        void TapCommand(T param)
        {
            this.SelectedValue = param;
        }
    }
}
