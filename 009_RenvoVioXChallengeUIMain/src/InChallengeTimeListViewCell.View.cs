/*
 * Turns one timeline entry of the dashboard into a vertical stack of a label and buttons. SetView
 * clears the row, stores the entry and adds its time label. For each card, CardDataType maps
 * MsgType to a card class, Json.NET deserializes MsgData into that class, and reflection copies in
 * the entry's Index and the raw card where the class has matching properties. The resulting object
 * is the BindingContext of the card's content button and of any extra buttons, so all buttons of
 * one card share one data object.
 */
using System;
using System.Reflection;
using Newtonsoft.Json;
using RenvoVio.X.Challenge.UI.Base;
using Xamarin.Forms;

namespace RenvoVio.X.Challenge.UI.Main
{
    public partial class InChallengeTimeListViewCell : StackLayout
    {
        /// <summary>
        /// Builds one timeline row: the time text, then one button per card. Each card's MsgData
        /// is read into the card class its MsgType names and becomes the button's BindingContext,
        /// which the dashboard's handlers read. Check cards get a right button, text-button cards
        /// the extern add and close buttons.
        /// </summary>
        private void SetView(ChallengeDashboardV2_Timeline timeline)
        {
            // Clearing first lets SetView run again on the same cell and replace its row.
            Children.Clear();
            m_TimeLineData = timeline;
            m_strGroupCode = timeline.Time;
            Children.Add(new Label { Text = timeline.TimeText });
            if (timeline.TimelineCard == null)
            {
                return;
            }
            foreach (ChallengeDashboardV2_TimelineCard card in timeline.TimelineCard)
            {
                Type cardType = CardDataType(card.MsgType);
                // A MsgType with no case in CardDataType, or an empty MsgData, adds nothing for
                // that card.
                if (cardType == null || string.IsNullOrEmpty(card.MsgData))
                {
                    continue;
                }
                // A MsgData that is the JSON literal null deserializes to null and is skipped
                // below.
                object data = JsonConvert.DeserializeObject(card.MsgData, cardType);
                if (data == null)
                {
                    continue;
                }
                // The value is copied only when the card class declares a writable property of
                // that name whose type accepts it. Otherwise the object stays as Json.NET built
                // it.
                SetIfPresent(data, "Index", timeline.Index);
                SetIfPresent(data, "TimelineCard", card);

                Button btnContent = new Button { Text = TextOf(data), BindingContext = data };
                btnContent.Clicked += ContentButton_Clicked;
                Children.Add(btnContent);

                // Check, box, plus and image cards get a right-arrow button, and TEXT_BUTTON cards
                // get add and close buttons. The other mapped types (text box, link text, profile,
                // link button, link text-button) get only the content button.
                if (card.MsgType == ChallengeDashboardV2_TimelineCardType.LINK_CHECKON || card.MsgType == ChallengeDashboardV2_TimelineCardType.LINK_CHECKOFF ||
                    card.MsgType == ChallengeDashboardV2_TimelineCardType.LINK_CHECKAUTO || card.MsgType == ChallengeDashboardV2_TimelineCardType.LINK_BOX ||
                    card.MsgType == ChallengeDashboardV2_TimelineCardType.LINK_PLUS || card.MsgType == ChallengeDashboardV2_TimelineCardType.LINK_IMAGE)
                {
                    Button btnRight = new Button { Text = ">", BindingContext = data };
                    btnRight.Clicked += RightButton_Clicked;
                    Children.Add(btnRight);
                }
                else if (card.MsgType == ChallengeDashboardV2_TimelineCardType.TEXT_BUTTON)
                {
                    Button btnAdd = new Button { Text = "+", BindingContext = data };
                    btnAdd.Clicked += ExternAddButton_Clicked;
                    Button btnClose = new Button { Text = "x", BindingContext = data };
                    btnClose.Clicked += ExternCloseButton_Clicked;
                    Children.Add(btnAdd);
                    Children.Add(btnClose);
                }
            }
        }

        private static Type CardDataType(string strMsgType)
        {
            switch (strMsgType)
            {
                case ChallengeDashboardV2_TimelineCardType.TEXT_BOX: return typeof(ChallengeDashboardV2_TimelineCard_TextBox);
                case ChallengeDashboardV2_TimelineCardType.LINK_TEXT: return typeof(ChallengeDashboardV2_TimelineCard_LinkText);
                case ChallengeDashboardV2_TimelineCardType.LINK_BOX: return typeof(ChallengeDashboardV2_TimelineCard_LinkBox);
                case ChallengeDashboardV2_TimelineCardType.LINK_CHECKAUTO: return typeof(ChallengeDashboardV2_TimelineCard_LinkCheckAuto);
                case ChallengeDashboardV2_TimelineCardType.LINK_CHECKOFF: return typeof(ChallengeDashboardV2_TimelineCard_LinkCheckOff);
                case ChallengeDashboardV2_TimelineCardType.LINK_CHECKON: return typeof(ChallengeDashboardV2_TimelineCard_LinkCheckOn);
                case ChallengeDashboardV2_TimelineCardType.LINK_IMAGE: return typeof(ChallengeDashboardV2_TimelineCard_LinkImage);
                case ChallengeDashboardV2_TimelineCardType.LINK_PROFILE: return typeof(ChallengeDashboardV2_TimelineCard_LinkProfile);
                case ChallengeDashboardV2_TimelineCardType.TEXT_BUTTON: return typeof(ChallengeDashboardV2_TimelineCard_TextButton);
                case ChallengeDashboardV2_TimelineCardType.LINK_BUTTON: return typeof(ChallengeDashboardV2_TimelineCard_LinkButton);
                case ChallengeDashboardV2_TimelineCardType.LINK_PLUS: return typeof(ChallengeDashboardV2_TimelineCard_LinkPlus);
                case ChallengeDashboardV2_TimelineCardType.LINK_TEXTBUTTON: return typeof(ChallengeDashboardV2_TimelineCard_LinkTextButton);
                // Returning null here is what makes SetView skip a card of an unknown type.
                default: return null;
            }
        }

        private static void SetIfPresent(object target, string strName, object value)
        {
            PropertyInfo property = target.GetType().GetProperty(strName);
            // IsInstanceOfType is false for a null value, so a null Index or card is never
            // written. The value must also fit the property's declared type exactly or through
            // inheritance.
            if (property != null && property.CanWrite && property.PropertyType.IsInstanceOfType(value))
            {
                property.SetValue(target, value);
            }
        }

        private static string TextOf(object data)
        {
            // Title is tried before Message. A property that is missing, not a string, or empty
            // falls through, and the class name is the last resort, for example
            // "ChallengeDashboardV2_TimelineCard_TextBox" for a text box that has neither.
            foreach (string strName in new[] { "Title", "Message" })
            {
                PropertyInfo property = data.GetType().GetProperty(strName);
                string strText = property?.GetValue(data) as string;
                if (!string.IsNullOrEmpty(strText))
                {
                    return strText;
                }
            }
            return data.GetType().Name;
        }
    }
}
