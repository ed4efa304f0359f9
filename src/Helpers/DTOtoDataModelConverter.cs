/*
 * Each method awaits calls on the static App.EventClient, so that client must be set before any
 * method runs. Only a Success status counts as success. The private helpers DataOrEmpty and
 * ToOpResult turn every other status, or missing data, into an empty array or a failed OpResult.
 * Lists are projected with LINQ into view models, sorted newest first where items carry a creation
 * time. Dates and counts become display text through invariant short-date formatting and localized
 * singular or plural resource strings. Loading an event's flow makes one extra awaited call per
 * shown item, one after another, so its time grows with the number of items.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using MibeBex.CustomControls.Buttons;
using MibeBex.CustomControls.Views;
using MibeBex.Models;
using MibeBex.Models.Responses;
using Quarolor.Contracts;
using Quarolor.Contracts.Constants;
using Quarolor.Contracts.DataTransferObjects.Account;
using Quarolor.Contracts.DataTransferObjects.Event;
using Quarolor.Contracts.DataTransferObjects.QuarolorFilter;
using Quarolor.Contracts.DataTransferObjects.Survay;
using Quarolor.Contracts.DataTransferObjects.User;

namespace MibeBex.Helpers
{
    /// <summary>
    /// Calls the service through App.EventClient and turns its DTOs into the app's models. No
    /// method returns null: a failed call gives an empty list, a default value or a result whose
    /// IsSuccess is false and whose Message is the service's message.
    /// </summary>
    public static class DTOtoDataModelConverter
    {
        /// <summary>
        /// access_token is null unless the token request succeeded with a non-empty token.
        /// </summary>
        public static async Task<TokenResult> Login(string email, string password)
        {
            var r = await App.EventClient.Login(new LoginModel { Email = email, Password = password });
            // A Success reply with an empty or null token still counts as failure.
            var ok = r.Status == EServiceResponseStatus.Success && !string.IsNullOrEmpty(r.Token);
            return new TokenResult { access_token = ok ? r.Token : null };
        }

        public static async Task<OpResult> Register(string username, string email, string password)
        {
            var r = await App.EventClient.Register(new RegisterDTO { Username = username, Email = email, Password = password });
            // On success the message is the reply data's Message; on failure it is the first
            // service message, which may be null.
            return ToOpResult(r, d => d.Message);
        }

        public static async Task<OpResult> ResetPassword(string email)
        {
            var r = await App.EventClient.ResetPassword(new ForgotPasswordDTO { Email = email });
            return ToOpResult(r, d => d.Message);
        }

        public static async Task<OpResult> UpdateUsername(string username)
        {
            var r = await App.EventClient.UpdateUsername(new UpdateUserDTO { Username = username });
            return ToOpResult(r, d => d.Message);
        }

        public static async Task<OpResult> UpdateEmail(string email)
        {
            var r = await App.EventClient.UpdateEmail(new UpdateUserDTO { Email = email });
            return ToOpResult(r, d => d.Message);
        }

        public static async Task<OpResult> UpdatePassword(string password)
        {
            var r = await App.EventClient.UpdatePassword(new UpdateUserDTO { Password = password });
            return ToOpResult(r, d => d.Message);
        }

        public static async Task<List<EventModel>> GetMyEvents()
        {
            // An unsuccessful reply gives an empty list rather than an error.
            return ToEventModels(await App.EventClient.GetMyEvents());
        }

        public static async Task<List<EventModel>> GetEvents()
        {
            return ToEventModels(await App.EventClient.GetEvents());
        }

        public static async Task<int> GetNumberOfParticipant(string eventId)
        {
            var r = await App.EventClient.GetNumberofParticipant(eventId);
            // 0 means either no participants or a failed call; callers cannot tell these apart.
            return r.Status == EServiceResponseStatus.Success ? r.Data : 0;
        }

        /// <summary>
        /// The service's clock, or the device's when the call fails.
        /// </summary>
        public static async Task<DateTime> GetCurrentTime()
        {
            var r = await App.EventClient.GetCurrentTime();
            return r.Status == EServiceResponseStatus.Success ? r.Data : DateTime.Now;
        }

        /// <summary>
        /// Newest first, like the announcements.
        /// </summary>
        public static async Task<List<SurveyQModel>> GetSurveys(string eventId)
        {
            var r = await App.EventClient.GetSurveys(eventId);
            // The sort runs before projection because TimeAgo text could not be ordered.
            return DataOrEmpty(r).OrderByDescending(q => q.CreatedDate).Select(q => new SurveyQModel
            {
                QuestionId = q.Id,
                QuestionText = q.Question,
                IsAnswered = q.IsAnswered,
                TimeAgo = TimeAgo(q.CreatedDate)
            }).ToList();
        }

        public static async Task<List<SurveyAModel>> GetSurveyAnswers(int questionId)
        {
            var r = await App.EventClient.GetSurveyAnswers(questionId);
            // Options keep the order the service sent.
            return DataOrEmpty(r).Select(o => new SurveyAModel { OptionId = o.Id, OptionText = o.Text }).ToList();
        }

        public static async Task SubmitAnswer(int questionId, int optionId)
        {
            // The reply is not read, so a failed submission is not reported.
            await App.EventClient.PostAnswer(new SurvayAnswerDTO { QuestionId = questionId, OptionId = optionId });
        }

        /// <summary>
        /// Newest first: the announcement lists insert the head of this list at their top.
        /// </summary>
        public static async Task<List<AnnounceModel>> GetAnnounceModel(EventModel e)
        {
            var r = await App.EventClient.GetNotification(e.EventID);
            // An unsuccessful reply gives an empty list, so nothing is inserted.
            return DataOrEmpty(r).OrderByDescending(n => n.CreatedDate).Select(n => new AnnounceModel
            {
                Announce = n.Text,
                TimeAgo = TimeAgo(n.CreatedDate)
            }).ToList();
        }

        /// <summary>
        /// One list per day of the event (at least one, even when the call fails), each in
        /// ascending order of FlowTime read as a number. Every item carries the outcome of its own
        /// detail call.
        /// </summary>
        public static async Task<List<List<EventFlowModel>>> GetEventFlowModel(EventModel e)
        {
            // One bucket per day. Index 0 holds Day 1, so a 3-day event has indexes 0 to 2.
            var days = new List<List<EventFlowModel>>();
            for (int i = 0; i < e.NumOfDay; i++)
            {
                days.Add(new List<EventFlowModel>());
            }
            var r = await App.EventClient.GetEventDetail(e.EventID);
            foreach (var flow in DataOrEmpty(r).OrderBy(f => Convert.ToDouble(f.Time, CultureInfo.InvariantCulture)))
            {
                // Day is 1 for the event's first day; a flow outside the event's days is not shown.
                if (flow.Day < 1 || flow.Day > days.Count)
                {
                    // Skipping here also skips that item's detail call.
                    continue;
                }
                // Awaited inside the loop: the calls run one at a time, in the sorted order.
                var detail = await App.EventClient.GetFlowDetail(flow.Id);
                // Items are appended in sorted order, so each day's list stays ascending.
                days[flow.Day - 1].Add(new EventFlowModel
                {
                    FlowTime = flow.Time,
                    FlowName = flow.Name,
                    IsDone = flow.IsDone,
                    Detail = new FlowDetailModel
                    {
                        IsSuccess = detail.Status == EServiceResponseStatus.Success,
                        Explain = detail.Data?.Explanation
                    }
                });
            }
            return days;
        }

        public static async Task<List<CityModel>> GetCities()
        {
            var r = await App.EventClient.GetCities();
            // IsFavourite mirrors whether the service reports the city as selected.
            return DataOrEmpty(r).Select(c => new CityModel
            {
                ID = c.Id,
                Name = c.Name,
                ImageUrl = c.ImageUrl,
                IsFavourite = c.IsSelected
            }).ToList();
        }

        public static async Task<List<CategoryView>> GetCategories()
        {
            var r = await App.EventClient.GetCategories();
            // Each tile's button starts in the chosen or plain state the service reports.
            return DataOrEmpty(r).Select(c => new CategoryView(new CategoryButton(c.IsSelected))
            {
                CategoryName = c.Name,
                CategoryExplain = c.Explanation,
                CategoryId = c.Id
            }).ToList();
        }

        public static async Task PostFilter(AddQuarolorFilterDTO filter)
        {
            // The reply is not read; a failed update is not reported.
            await App.EventClient.UpdateFilters(filter);
        }

        /// <summary>
        /// The keys of the user's subscribed events, which are also this device's push tags.
        /// </summary>
        public static async Task<List<string>> GetUserTags()
        {
            var r = await App.EventClient.GetTags();
            // The keys keep the service order, and duplicates are not removed.
            return DataOrEmpty(r).Select(t => t.EventKey).ToList();
        }

        private static OpResult ToOpResult<T>(ServiceResponseDTO<T> r, Func<T, string> message) where T : class
        {
            var ok = r.Status == EServiceResponseStatus.Success;
            // A Success reply without data falls back to the service message rather than calling
            // the selector on null.
            return new OpResult { IsSuccess = ok, Message = ok && r.Data != null ? message(r.Data) : r.Message };
        }

        private static T[] DataOrEmpty<T>(ServiceResponseDTO<T[]> r)
        {
            // Status and data are both checked, so a Success reply with a null array also gives an
            // empty array.
            return r.Status == EServiceResponseStatus.Success && r.Data != null ? r.Data : new T[0];
        }

        private static List<EventModel> ToEventModels(ServiceResponseDTO<EventDTO[]> r)
        {
            return DataOrEmpty(r).Select(ToEventModel).ToList();
        }

        private static EventModel ToEventModel(EventDTO d)
        {
            // Clamps to at least 1. For example, NumberOfDays 3 gives an end date two days after
            // the start, while 0 or a negative count shows the start date twice.
            var numOfDay = Math.Max(1, d.NumberOfDays);
            // IsNotification starts true for every event built here.
            return new EventModel
            {
                EventID = d.Key,
                EventName = d.Name,
                EventEmail = d.Email,
                LogoUrl = d.LogoUrl,
                EventDate = d.StartDate,
                NumOfDay = numOfDay,
                EventImages = d.Images == null ? new List<string>() : d.Images.ToList(),
                Location = new LocationModel { Address = d.Address, Latitude = d.Latitude, Longitude = d.Longitude },
                Category = new CategoryModel { Name = d.CategoryName },
                peopleCountText = Count(d.ParticipantCount, AppResources.Participant, AppResources.Participants),
                startEndDate = d.StartDate.ToString("d", DateTimeFormatInfo.InvariantInfo) + " - "
                    + d.StartDate.AddDays(numOfDay - 1).ToString("d", DateTimeFormatInfo.InvariantInfo),
                IsNotification = true
            };
        }

        /// <summary>
        /// For example "just now", "1 minute ago", "3 hours ago" or "2 days ago".
        /// </summary>
        private static string TimeAgo(DateTime date)
        {
            // The span is measured against the clock of the same kind as the date, so a UTC date
            // is not shifted by the local offset. A future date gives a negative span, which falls
            // into "just now".
            var span = (date.Kind == DateTimeKind.Utc ? DateTime.UtcNow : DateTime.Now) - date;
            if (span.TotalMinutes < 1)
            {
                return AppResources.JustNow;
            }
            if (span.TotalHours < 1)
            {
                // Truncates rather than rounds, so 59.9 minutes reads as 59 minutes.
                return Count((int)span.TotalMinutes, AppResources.MinuteAgo, AppResources.MinutesAgo);
            }
            if (span.TotalDays < 1)
            {
                // 90 minutes is 1.5 hours; it is truncated to 1, which gives the singular text.
                return Count((int)span.TotalHours, AppResources.HourAgo, AppResources.HoursAgo);
            }
            // Every span of a day or more is counted in whole days, so 30 days stays "30 days".
            return Count((int)span.TotalDays, AppResources.DayAgo, AppResources.DaysAgo);
        }

        /// <summary>
        /// The text for one, or the other text with the count in it.
        /// </summary>
        private static string Count(int count, string one, string many)
        {
            // The many-form text must hold a {0} placeholder, and 0 uses it, giving for example "0
            // participants".
            return count == 1 ? one : string.Format(many, count);
        }
    }
}
