using System;
using System.Collections.Generic;

namespace MibeBex.Models
{
    /// <summary>
    /// An event as the app shows it. Two instances are equal when their EventID is, so an event
    /// from the search list is found among the user's own events.
    /// </summary>
    public class EventModel
    {
        public string EventID { get; set; }
        public string EventName { get; set; }
        public string EventEmail { get; set; }
        public string LogoUrl { get; set; }
        public DateTime EventDate { get; set; }
        public int NumOfDay { get; set; }
        public List<string> EventImages { get; set; }
        public LocationModel Location { get; set; }
        public CategoryModel Category { get; set; }
        public string peopleCountText { get; set; }
        public string startEndDate { get; set; }
        public bool IsNotification { get; set; }

        public override bool Equals(object obj)
        {
            return obj is EventModel other && other.EventID == EventID;
        }

        public override int GetHashCode()
        {
            return EventID == null ? 0 : EventID.GetHashCode();
        }
    }

    public class LocationModel
    {
        public string Address { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
