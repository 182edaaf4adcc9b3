/*
 * Click handlers for the buttons of a challenge timeline cell, each passing the sender and event
 * arguments on to its matching evt event field, so the owner of the cell decides what a click
 * does. The right button handler also reads the card object bound to the clicked button.
 */
using System;
using ImageCircle.Forms.Plugin.Abstractions;
using RenvoVio.X.Base.Resource;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeTimeListViewCell : StackLayout
    {

        private void ContentButton_Clicked(object sender, EventArgs e)
        {
            // Invoke is called directly, so a handler must be attached to this event before the
            // button can be clicked.
            this.evtContentButton_Clicked.Invoke(sender, e);
        }
        private void RightButton_Clicked(object sender, EventArgs e)
        {
            this.evtRightButton_Clicked.Invoke(sender, e);

            // Runs after the forwarded handler; the sender is expected to be a Button whose
            // BindingContext holds the timeline card.
            var SendButton = sender as Button;
            var BindingObj = SendButton.BindingContext;
            {
                // GetType is compared for exact equality, so an instance of a derived card type
                // matches none of these branches.
                if (BindingObj.GetType() == typeof(RenvoVio.X.Challenge.UI.Base.ChallengeDashboardV2_TimelineCard_LinkBox))
                {
                }
                else if (BindingObj.GetType() == typeof(RenvoVio.X.Challenge.UI.Base.ChallengeDashboardV2_TimelineCard_TextBox))
                {
                }
                else if (BindingObj.GetType() == typeof(RenvoVio.X.Challenge.UI.Base.ChallengeDashboardV2_TimelineCard_LinkCheckOn))
                {
                }
                else if (BindingObj.GetType() == typeof(RenvoVio.X.Challenge.UI.Base.ChallengeDashboardV2_TimelineCard_LinkCheckOff))
                {
                }
                else if (BindingObj.GetType() == typeof(RenvoVio.X.Challenge.UI.Base.ChallengeDashboardV2_TimelineCard_LinkImage))
                {
                }
                else if (BindingObj.GetType() == typeof(RenvoVio.X.Challenge.UI.Base.ChallengeDashboardV2_TimelineCard_LinkPlus))
                {
                }
            }
        }

        private void ExternAddButton_Clicked(object sender, EventArgs e)
        {
            evtExternAddButton_Clicked.Invoke(sender, e);
        }
        private void ExternCloseButton_Clicked(object sender, EventArgs e)
        {
            evtExternCloseButton_Clicked.Invoke(sender, e);
        }
    }
}
