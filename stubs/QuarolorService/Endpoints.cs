// Stand-in for the event service the app calls: its REST endpoints over the in-memory store.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Quarolor.Contracts;
using Quarolor.Contracts.Common.BeautyContent;
using Quarolor.Contracts.Constants;
using Quarolor.Contracts.DataTransferObjects;
using Quarolor.Contracts.DataTransferObjects.Account;
using Quarolor.Contracts.DataTransferObjects.Event;
using Quarolor.Contracts.DataTransferObjects.Event.EventDetail;
using Quarolor.Contracts.DataTransferObjects.Notification;
using Quarolor.Contracts.DataTransferObjects.QuarolorFilter;
using Quarolor.Contracts.DataTransferObjects.Survay;
using Quarolor.Contracts.DataTransferObjects.User;

namespace QuarolorService
{
    public static class Endpoints
    {
        public static void Map(WebApplication app)
        {
            var store = app.Services.GetRequiredService<Store>();

            app.MapPost("/api/account/token", async (HttpContext c) =>
            {
                var form = await c.Request.ReadFormAsync();
                lock (store)
                {
                    var user = store.FindUser(form["username"]);
                    if (form["grant_type"] != "password" || user == null || user.Password != form["password"])
                        return Results.BadRequest();
                    var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();
                    store.Tokens[token] = user;
                    return Results.Content(JsonConvert.SerializeObject(new { access_token = token, token_type = "bearer" }), "application/json");
                }
            });

            Post<RegisterDTO>(app, store, "/api/account/register", (user, m) =>
            {
                if (string.IsNullOrWhiteSpace(m.Email) || string.IsNullOrWhiteSpace(m.Password))
                    return Refuse("E-mail and password are required.");
                if (store.FindUser(m.Email) != null)
                    return Refuse("The e-mail " + m.Email + " is already registered.");
                store.Users.Add(new User { Username = m.Username, Email = m.Email.Trim(), Password = m.Password, CreatedDate = DateTime.Now });
                return Ok(new ResultDTO { Message = "Welcome, " + m.Username + "." });
            }, anonymous: true);

            Post<ForgotPasswordDTO>(app, store, "/api/account/forgotpassword", (user, m) =>
            {
                var found = store.FindUser(m.Email);
                if (found == null)
                    return Refuse("No account uses the e-mail " + m.Email + ".");
                return Ok(new ForgotPasswordResultDTO { Message = "A new password has been sent to " + found.Email + "." });
            }, anonymous: true);

            Get(app, store, "/api/event/events", (user, q) => Ok(store.Events.Select(e => ToDTO(store, e)).ToArray()));

            Get(app, store, "/api/event/getmyevents", (user, q) =>
                Ok(store.Events.Where(e => user.EventKeys.Contains(e.Key)).Select(e => ToDTO(store, e)).ToArray()));

            Post<EventSubscribeDTO>(app, store, "/api/event/subscribe", (user, m) =>
            {
                var e = store.FindEvent(m.EventKey);
                if (e == null)
                    return Refuse("There is no such event.");
                if (user.EventKeys.Contains(e.Key))
                    return Refuse("You have already joined " + e.Name + ".");
                user.EventKeys.Add(e.Key);
                e.ParticipantCount++;
                return Ok(new ResultDTO { Message = "You joined " + e.Name + "." });
            });

            Post<EventSubscribeDTO>(app, store, "/api/event/unsubscribe", (user, m) =>
            {
                var e = store.FindEvent(m.EventKey);
                if (e == null)
                    return Refuse("There is no such event.");
                if (!user.EventKeys.Remove(e.Key))
                    return Refuse("You have not joined " + e.Name + ".");
                e.ParticipantCount--;
                return Ok(new ResultDTO { Message = "You left " + e.Name + "." });
            });

            Get(app, store, "/api/event/detail", (user, q) =>
            {
                var e = store.FindEvent(q["key"]);
                if (e == null)
                    return Refuse("There is no such event.");
                return Ok(e.Flows.Select(f => new FlowDTO
                {
                    Id = f.Id,
                    Name = f.Name,
                    Time = f.Time,
                    Day = f.Day,
                    IsDone = FlowStart(e, f) <= DateTime.Now
                }).ToArray());
            });

            Get(app, store, "/api/event/flowdetails", (user, q) =>
            {
                var flow = int.TryParse(q["id"], out var id) ? store.Events.SelectMany(e => e.Flows).FirstOrDefault(f => f.Id == id) : null;
                if (flow == null)
                    return Refuse("There is no such flow.");
                if (string.IsNullOrEmpty(flow.Detail))
                    return Refuse("There are no details for " + flow.Name + ".");
                return Ok(new FlowDetailDTO { Explanation = flow.Detail });
            });

            Get(app, store, "/api/event/participantnumber", (user, q) =>
            {
                var e = store.FindEvent(q["eventKey"]);
                return e == null ? Refuse("There is no such event.") : Ok(e.ParticipantCount);
            });

            Get(app, store, "/api/event/tags", (user, q) =>
                Ok(user.EventKeys.Select(k => new RegisteredEventTagsDTO { EventKey = k }).ToArray()));

            Get(app, store, "/api/notification/notifications", (user, q) =>
            {
                var e = store.FindEvent(q["eventKey"]);
                if (e == null)
                    return Refuse("There is no such event.");
                return Ok(e.Notifications.OrderByDescending(n => n.CreatedDate)
                    .Select(n => new NotificationDTO { Text = n.Text, CreatedDate = n.CreatedDate }).ToArray());
            });

            Get(app, store, "/api/user/getinfo", (user, q) =>
                Ok(new UserDTO { Username = user.Username, Email = user.Email, CreatedDate = user.CreatedDate }));

            Post<UpdateUserDTO>(app, store, "/api/user/usernameupdate", (user, m) =>
            {
                if (string.IsNullOrWhiteSpace(m.Username))
                    return Refuse("The name is empty.");
                user.Username = m.Username;
                return Ok(new ResultDTO { Message = "Your name is now " + m.Username + "." });
            });

            Post<UpdateUserDTO>(app, store, "/api/user/emailupdate", (user, m) =>
            {
                if (string.IsNullOrWhiteSpace(m.Email))
                    return Refuse("The e-mail is empty.");
                var other = store.FindUser(m.Email);
                if (other != null && other != user)
                    return Refuse("The e-mail " + m.Email + " is already registered.");
                user.Email = m.Email.Trim();
                return Ok(new ResultDTO { Message = "Your e-mail is now " + user.Email + "." });
            });

            Post<UpdateUserDTO>(app, store, "/api/user/passwordupdate", (user, m) =>
            {
                if (string.IsNullOrWhiteSpace(m.Password))
                    return Refuse("The password is empty.");
                user.Password = m.Password;
                return Ok(new ResultDTO { Message = "Your password has been changed." });
            });

            Get(app, store, "/api/user/servertime", (user, q) => Ok(DateTime.Now));

            Get(app, store, "/api/survay/survays", (user, q) =>
            {
                var e = store.FindEvent(q["EventKey"]);
                if (e == null)
                    return Refuse("There is no such event.");
                return Ok(e.Surveys.OrderByDescending(s => s.CreatedDate).Select(s => new SurvayQuestionDTO
                {
                    Id = s.Id,
                    Question = s.Question,
                    IsAnswered = user.Answers.ContainsKey(s.Id),
                    CreatedDate = s.CreatedDate
                }).ToArray());
            });

            Get(app, store, "/api/survay/options", (user, q) =>
            {
                var question = FindQuestion(store, q["questionId"]);
                if (question == null)
                    return Refuse("There is no such question.");
                return Ok(question.Options.Select(o => new OptionDTO { Id = o.Id, Text = o.Text }).ToArray());
            });

            Post<SurvayAnswerDTO>(app, store, "/api/survay/survayanswer", (user, m) =>
            {
                var question = FindQuestion(store, m.QuestionId.ToString());
                if (question == null)
                    return Refuse("There is no such question.");
                if (user.Answers.ContainsKey(question.Id))
                    return Refuse("You have already answered this question.");
                if (!question.Options.Any(o => o.Id == m.OptionId))
                    return Refuse("That option does not belong to this question.");
                user.Answers[question.Id] = m.OptionId;
                return Ok(new ResultDTO { Message = "Thank you for your answer." });
            });

            Get(app, store, "/api/user/quarolorfilters", (user, q) =>
            {
                var type = int.TryParse(q["filterType"], out var t) ? t : 0;
                var list = store.FilterList(type);
                if (list == null)
                    return Refuse("There is no such filter type.");
                return Ok(list.Select(f => new QuarolorFilterDTO
                {
                    Id = f.Id,
                    Name = f.Name,
                    ImageUrl = f.ImageUrl,
                    Explanation = f.Explanation,
                    IsSelected = user.FilterIds(type).Contains(f.Id)
                }).ToArray());
            });

            Post<AddQuarolorFilterDTO>(app, store, "/api/user/addorupdatequarolorfilter", (user, m) =>
            {
                var list = store.FilterList(m.QuarolorFilterType);
                if (list == null)
                    return Refuse("There is no such filter type.");
                var ids = (m.QuarolorFilterId ?? new int[0]).Distinct().ToList();
                if (ids.Any(id => !list.Any(f => f.Id == id)))
                    return Refuse(m.QuarolorFilterType == (int)QuarolorFilterTypes.Category ? "There is no such category." : "There is no such city.");
                var mine = user.FilterIds(m.QuarolorFilterType);
                mine.Clear();
                mine.AddRange(ids);
                return Ok(new ResultDTO { Message = m.QuarolorFilterType == (int)QuarolorFilterTypes.Category ? "Your categories have been saved." : "Your cities have been saved." });
            });
        }

        static void Get(WebApplication app, Store store, string path, Func<User, IQueryCollection, ServiceResponseDTO<object>> handler)
        {
            app.MapGet(path, (HttpContext c) => Run(c, store, false, user => handler(user, c.Request.Query)));
        }

        static void Post<T>(WebApplication app, Store store, string path, Func<User, T, ServiceResponseDTO<object>> handler, bool anonymous = false)
        {
            app.MapPost(path, async (HttpContext c) =>
            {
                var body = await new StreamReader(c.Request.Body).ReadToEndAsync();
                T model;
                try { model = JsonConvert.DeserializeObject<T>(body); }
                catch (JsonException) { model = default; }
                return Run(c, store, anonymous, user => model == null ? Refuse("The request could not be read.") : handler(user, model));
            });
        }

        /// <summary>
        /// Checks the bearer token (unless anonymous), runs the handler under the store's lock and
        /// writes its envelope as HTTP 200; an unknown or missing token is HTTP 401.
        /// </summary>
        static IResult Run(HttpContext c, Store store, bool anonymous, Func<User, ServiceResponseDTO<object>> handler)
        {
            lock (store)
            {
                User user = null;
                if (!anonymous)
                {
                    var parts = c.Request.Headers.Authorization.ToString().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length != 2 || !parts[0].Equals("bearer", StringComparison.OrdinalIgnoreCase)
                        || !store.Tokens.TryGetValue(parts[1].Trim(), out user))
                        return Results.Unauthorized();
                }
                return Results.Content(JsonConvert.SerializeObject(handler(user)), "application/json");
            }
        }

        static ServiceResponseDTO<object> Ok(object data) => new ServiceResponseDTO<object>
        {
            Data = data,
            Status = EServiceResponseStatus.Success,
            Code = EServiceResponseCode.SUCCESS_1
        };

        static ServiceResponseDTO<object> Refuse(string text)
        {
            var r = new ServiceResponseDTO<object> { Status = EServiceResponseStatus.Error, Code = EServiceResponseCode.FAILED_2 };
            r.Messages.Add(new MessageDTO(EMessageType.BUSINESS, "", "", text));
            return r;
        }

        static EventDTO ToDTO(Store store, Event e) => new EventDTO
        {
            Key = e.Key,
            Name = e.Name,
            Email = e.Email,
            LogoUrl = e.LogoUrl,
            StartDate = e.StartDate,
            NumberOfDays = e.NumberOfDays,
            CategoryName = store.Categories.FirstOrDefault(c => c.Id == e.CategoryId)?.Name,
            Address = e.Address,
            Latitude = e.Latitude,
            Longitude = e.Longitude,
            ParticipantCount = e.ParticipantCount,
            Images = e.Images.ToArray()
        };

        static SurveyQuestion FindQuestion(Store store, string id) =>
            int.TryParse(id, out var n) ? store.Events.SelectMany(e => e.Surveys).FirstOrDefault(s => s.Id == n) : null;

        /// <summary>When a flow starts: its day of the event at its time ("14.30" is 14:30).</summary>
        static DateTime FlowStart(Event e, Flow f)
        {
            var time = decimal.Parse(f.Time, CultureInfo.InvariantCulture);
            var hours = (int)time;
            return e.StartDate.AddDays(f.Day - 1).AddHours(hours).AddMinutes((int)((time - hours) * 100));
        }
    }
}
