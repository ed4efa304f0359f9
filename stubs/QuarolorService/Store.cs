// Stand-in for the event service the app calls: its in-memory data, seeded from seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Quarolor.Contracts.Common.BeautyContent;

namespace QuarolorService
{
    public class Store
    {
        public List<Filter> Categories { get; set; } = new List<Filter>();
        public List<Filter> Cities { get; set; } = new List<Filter>();
        public List<Event> Events { get; set; } = new List<Event>();
        public List<User> Users { get; set; } = new List<User>();
        /// <summary>Issued bearer tokens and their users.</summary>
        public Dictionary<string, User> Tokens { get; } = new Dictionary<string, User>();

        /// <summary>
        /// Reads the seed; its dates are offsets from now, so the data never goes stale.
        /// </summary>
        public static Store Load(string path)
        {
            var store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(path));
            foreach (var e in store.Events)
            {
                e.StartDate = DateTime.Today.AddDays(e.StartOffsetDays);
                foreach (var n in e.Notifications)
                    n.CreatedDate = DateTime.Now.AddMinutes(-n.AgeMinutes);
                foreach (var q in e.Surveys)
                    q.CreatedDate = DateTime.Now.AddMinutes(-q.AgeMinutes);
            }
            foreach (var u in store.Users)
                u.CreatedDate = DateTime.Today.AddDays(u.CreatedOffsetDays);
            return store;
        }

        public User FindUser(string email) =>
            Users.FirstOrDefault(u => string.Equals(u.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));

        public Event FindEvent(string key) => Events.FirstOrDefault(e => e.Key == key);

        public List<Filter> FilterList(int type) => type == (int)QuarolorFilterTypes.Category ? Categories : type == (int)QuarolorFilterTypes.City ? Cities : null;
    }

    /// <summary>A category (filter type 1) or a city (filter type 2).</summary>
    public class Filter
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }
        public string Explanation { get; set; }
    }

    public class User
    {
        public string Username { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public int CreatedOffsetDays { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<string> EventKeys { get; set; } = new List<string>();
        public List<int> CategoryIds { get; set; } = new List<int>();
        public List<int> CityIds { get; set; } = new List<int>();
        /// <summary>Survey answers: question id to option id.</summary>
        public Dictionary<int, int> Answers { get; set; } = new Dictionary<int, int>();

        public List<int> FilterIds(int type) => type == (int)QuarolorFilterTypes.Category ? CategoryIds : CityIds;
    }

    public class Event
    {
        public string Key { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string LogoUrl { get; set; }
        public int StartOffsetDays { get; set; }
        public DateTime StartDate { get; set; }
        public int NumberOfDays { get; set; }
        public int CategoryId { get; set; }
        public string Address { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public int ParticipantCount { get; set; }
        public List<string> Images { get; set; } = new List<string>();
        public List<Flow> Flows { get; set; } = new List<Flow>();
        public List<Notification> Notifications { get; set; } = new List<Notification>();
        public List<SurveyQuestion> Surveys { get; set; } = new List<SurveyQuestion>();
    }

    public class Flow
    {
        public int Id { get; set; }
        public int Day { get; set; }
        /// <summary>Time of day as a number text, "9.30".</summary>
        public string Time { get; set; }
        public string Name { get; set; }
        public string Detail { get; set; }
    }

    public class Notification
    {
        public string Text { get; set; }
        public int AgeMinutes { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class SurveyQuestion
    {
        public int Id { get; set; }
        public string Question { get; set; }
        public int AgeMinutes { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<Option> Options { get; set; } = new List<Option>();
    }

    public class Option
    {
        public int Id { get; set; }
        public string Text { get; set; }
    }
}
