/*
 * Lists stored measurements newest first so one can be chosen. Only entries whose DataType is
 * "bCHALLENGE" become rows, each keeping its position in the source list as a string. A tap marks
 * that row alone as selected and records its source position, and the back button passes the
 * recorded position to EvtSave. Dispose empties the source list and the rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenvoVio.X.Base.Interface;
using RenvoVio.X.Base.Network;

using RenvoVio.X.Base.Resource.Resx;
using RenvoVio.X.Base.UI;
using RenvoVio.X.Challenge.UI.Base;

namespace RenvoVio.X.Challenge.UI.WelveTra
{
    public partial class SelectWelveTraResultPage : ContentPage, IDisposable
    {
        #region - Constants Define

        #endregion

        #region Variables       
        private List<ClsChallengeWelveTraDataModel> clsChallengeWelveTraDatas;
        /// <summary>
        /// A position in clsChallengeWelveTraDatas, not in m_items; -1 means nothing is picked.
        /// </summary>
        private int m_nWelveTraDatetimesIdx = -1;
        /// <summary>
        /// Display rows in reverse source order, with skipped entries leaving gaps in source
        /// positions.
        /// </summary>
        List<ClsSelectWelveTraResultData> m_items;
        #endregion

        #region - Property

        #endregion

        /// <summary>
        /// Shows measurements for choosing one. welveTraDatetimesIdx is the position in the source
        /// list of the entry picked at first, and -1 leaves none picked. evtSave gets the chosen
        /// position on back.
        /// </summary>
        public SelectWelveTraResultPage(List<ClsChallengeWelveTraDataModel> clsChallengeWelveTraDatas, int welveTraDatetimesIdx, EventHandler<int> evtSave)
        {
            this.m_nWelveTraDatetimesIdx = welveTraDatetimesIdx;
            this.clsChallengeWelveTraDatas = clsChallengeWelveTraDatas;
            // evtSave must not be null, because the back button invokes it without a null check.
            this.EvtSave = evtSave;
            InitializeComponent();

            InitData();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }


        #region - Init

        #endregion

        #region - Events

        public event EventHandler<int> EvtSave;

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // If nothing was tapped, this returns the index the page was opened with, which may be
            // -1.
            this.EvtSave.Invoke(sender, m_nWelveTraDatetimesIdx);
        }

        public void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is ClsSelectWelveTraResultData selectWelveTraResultData)
            {
                // Each pass clears every selected row and then selects the tapped one, so
                // afterwards only the tapped row is selected.
                foreach (ClsSelectWelveTraResultData data in m_items)
                {
                    foreach (ClsSelectWelveTraResultData selected in m_items.Where(x => x.IsSelected))
                    {
                        selected.IsSelected = false;
                    }
                    selectWelveTraResultData.IsSelected = true;
                    // Index was made with i.ToString() in InitData, so parsing gives back the
                    // source position: a row built at i = 3 yields 3.
                    m_nWelveTraDatetimesIdx = Int32.Parse(selectWelveTraResultData.Index);
                }
            }
        }

        #endregion

        #region - Methods
        void InitData()
        {
            m_items = new List<ClsSelectWelveTraResultData>();
            string strCountryCode = Settings.GeneralSettingsCountryCode;
            string strWeightUnit = ClsInterfaceSettings.getInstance().UnitKg;

            // Walks backwards so that the last stored entry is listed first; for three entries the
            // order is 2, 1, 0.
            for (int i = clsChallengeWelveTraDatas.Count - 1; 0 <= i; i--)
            {
                ClsChallengeWelveTraDataModel clsChallengeWelveTraDataModel = clsChallengeWelveTraDatas[i];

                if ("bCHALLENGE" == clsChallengeWelveTraDataModel.DataType)
                {
                    // The value must be in the 14-digit yyyyMMddHHmmss form, or ParseExact throws
                    // out of the constructor. A null provider means the current culture, which
                    // also names the weekday for ddd.
                    DateTime dtmDatetime = DateTime.ParseExact(clsChallengeWelveTraDataModel.Datetimes, "yyyyMMddHHmmss", null);
                    string strDate = dtmDatetime.ToString("yy.MM.dd (ddd) HH:mm");

                    // WT and PBF go through float.Parse with the invariant culture, so a malformed
                    // value throws out of the constructor.
                    float fWT = float.Parse(clsChallengeWelveTraDataModel.WT, CultureInfo.InvariantCulture);
                    float fPBF = float.Parse(clsChallengeWelveTraDataModel.PBF, CultureInfo.InvariantCulture);

                    // The weight is converted by ConvertKgToFloat and followed by the unit string
                    // from ClsInterfaceSettings.
                    string strWeight = AppResources.challenge_main_entrychallengepage_22 + " : " + new CommonUtils().ConvertKgToFloat(fWT) + strWeightUnit;
                    string strData = "";

                    // Country code "1" picks a different label resource; the value is the same PBF
                    // with one decimal, for example 23.46 becomes "23.5%".
                    if (strCountryCode.Equals("1"))
                    {
                        strData = AppResources.challenge_main_entrychallengepage_40 + " : " + fPBF.ToString("0.0") + "%";
                    }
                    else
                    {
                        strData = AppResources.challenge_main_entrychallengepage_32 + " : " + fPBF.ToString("0.0") + "%";
                    }


                    // The row whose source position equals the starting index is built already
                    // selected.
                    if (this.m_nWelveTraDatetimesIdx == i)
                    {
                        m_items.Add(new ClsSelectWelveTraResultData(i.ToString(), strDate, clsChallengeWelveTraDataModel.CustomerName, strWeight, strData, true));
                    }
                    else
                    {
                        m_items.Add(new ClsSelectWelveTraResultData(i.ToString(), strDate, clsChallengeWelveTraDataModel.CustomerName, strWeight, strData, false));
                    }
                }
            }

            this.listSelectWelveTraResult.ItemsSource = m_items;
        }
        #endregion

        #region IDisposable Support
        //-///////////////////////////////////////////////
        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.    
        //-///////////////////////////////////////////////
        bool disposedValue = false; // To detect redundant calls

        //-///////////////////////////////////////////////
        // Dispose()
        //-///////////////////////////////////////////////
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;

                // The list is the caller's own object, so clearing it here also empties the
                // caller's list.
                if (this.clsChallengeWelveTraDatas != null)
                {
                    this.clsChallengeWelveTraDatas.Clear();
                }
                this.clsChallengeWelveTraDatas = null;
                if (this.m_items != null)
                {
                    this.m_items.Clear();
                }
                this.m_items = null;
                if (this.resourceDictionary != null)
                {
                    this.resourceDictionary.Clear();
                }
                this.resourceDictionary = null;

                CommonUtils.RemoveSubview(gridMainView);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
