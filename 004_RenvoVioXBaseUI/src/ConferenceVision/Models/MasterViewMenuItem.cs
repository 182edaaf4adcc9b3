/*
 * A menu entry holding an id, a title and the Type it targets.
 */
using System;

namespace ConferenceVision.Models
{
    public class MasterViewMenuItem
    {
        public MasterViewMenuItem()
        {
        }

        public int Id { get; set; }
        public string Title { get; set; }

        public Type TargetType { get; set; }
    }
}
