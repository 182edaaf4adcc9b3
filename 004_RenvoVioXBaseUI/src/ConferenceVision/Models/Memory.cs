/*
 * A saved memory record with notes, liked flag, media path, achievements and tags, and a creation
 * time defaulting to local now.
 */
using System;
using System.Collections.ObjectModel;

namespace ConferenceVision.Models
{
    public class Memory
    {
        /// <summary>
        /// Fixed at construction as a new GUID written as 32 hex digits without hyphens; it has no
        /// setter.
        /// </summary>
        public string Id { get; }= Guid.NewGuid().ToString("N");
        public string CreatedBy { get; set; }
        public DateTime CreatedAt { get; set; } = DateTime.Now;
        public string Notes { get; set; }
        public bool Liked { get; set; } = false;
        public string MediaPath { get; set; }
        public ObservableCollection<Achievement> Achievements { get; set; } = new ObservableCollection<Achievement>();
        public ObservableCollection<string> Tags { get; set; } = new ObservableCollection<string>();
    }
}
