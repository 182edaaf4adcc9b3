/*
 * Holds three list types for mission data: a ListView with a bindable Items property of missions,
 * a mission list that carries a heading, and an observable collection that copies one LINQ
 * grouping and exposes its key.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using RenvoVio.X.Challenge.UI.Base;

namespace RenvoVio.X.Challenge.UI.Main
{
    public class CustomListView : ListView
    {
        /// <summary>
        /// The default List is a single instance shared by every CustomListView that never sets
        /// Items, because this default is not created per instance.
        /// </summary>
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create("Items",
            typeof(IEnumerable<MissionInfoModel>),
            typeof(CustomListView),
            new List<MissionInfoModel>(),
            defaultBindingMode: BindingMode.OneWay);
        public IEnumerable<MissionInfoModel> Items
        {
            get { return (IEnumerable<MissionInfoModel>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }
    }


    public class GroupList : List<MissionInfoModel>
    {
        public GroupList()
        {
        }

        public string Heading { get; set; }

        public List<MissionInfoModel> Groups { get; set; }
    }


    public class ObservableGroupCollection<K, T> : ObservableCollection<T>
    {
        readonly K _key;

        /// <summary>
        /// The base constructor copies the group's items, so later changes to the source grouping
        /// do not appear here.
        /// </summary>
        public ObservableGroupCollection(IGrouping<K, T> group) : base(group)
        {
            _key = group.Key;
        }

        public K Key
        {
            get { return _key; }
        }
    }
}
