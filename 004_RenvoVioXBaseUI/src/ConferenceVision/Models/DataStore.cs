/*
 * Holds an observable collection of memories and a last-opened time that defaults to local time at
 * creation.
 */
using System;
using System.Collections.ObjectModel;

namespace ConferenceVision.Models
{
    public class DataStore
    {
        public ObservableCollection<Memory> Memories { get; set; } = new ObservableCollection<Memory>();
        public DateTime LastOpened { get; set; } = DateTime.Now;
    }
}
