/*
 * Shapes of the event data the service sends. EventDTO describes one event for the event lists.
 * FlowDTO is one item of an event's programme, and FlowDetailDTO is the text of a single item,
 * fetched by the item's Id. The converter turns these into EventModel and EventFlowModel,
 * tolerating a null Images array and a day count below one.
 */
using System;

namespace Quarolor.Contracts.DataTransferObjects.Event
{
    public class EventSubscribeDTO
    {
        public string EventKey { get; set; }
    }

    public class EventDTO
    {
        public string Key { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string LogoUrl { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// The converter raises values below 1 to 1, so an event always has at least one day.
        /// </summary>
        public int NumberOfDays { get; set; }
        public string CategoryName { get; set; }
        public string Address { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public int ParticipantCount { get; set; }
        /// <summary>
        /// May be null; the converter then gives an empty image list.
        /// </summary>
        public string[] Images { get; set; }
    }
}

namespace Quarolor.Contracts.DataTransferObjects.Event.EventDetail
{
    public class FlowDTO
    {
        /// <summary>
        /// Sent back to the service to fetch this item's FlowDetailDTO.
        /// </summary>
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The time of day as a number text, "9.30" for half past nine.
        /// </summary>
        public string Time { get; set; }
        /// <summary>
        /// The event's day, 1 for its first.
        /// </summary>
        public int Day { get; set; }
        public bool IsDone { get; set; }
    }

    public class FlowDetailDTO
    {
        public string Explanation { get; set; }
    }
}
