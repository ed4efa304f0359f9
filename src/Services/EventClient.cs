/*
 * Holds one HttpClient per instance and routes each backend call through ToService, so every
 * method returns that helper's status result. Login only returns the token and does not store it,
 * so the caller must pass it to SetToken before later requests carry an Authorization header. On
 * iOS and Android, SetToken also adds the device culture as Accept-Language. GetUser caches the
 * profile in a field, and the three update methods clear that cache so that the next GetUser call
 * fetches it again. After the server reports success, subscribing and unsubscribing also add or
 * remove the event key as a OneSignal push tag.
 */
using Acr.UserDialogs;
using Quarolor.Contracts;
using Quarolor.Contracts.Constants;
using Quarolor.Contracts.DataTransferObjects;
using Quarolor.Contracts.DataTransferObjects.Account;
using Quarolor.Contracts.DataTransferObjects.QuarolorFilter;
using Quarolor.Contracts.DataTransferObjects.Event;
using Quarolor.Contracts.DataTransferObjects.Event.EventDetail;
using Quarolor.Contracts.DataTransferObjects.Notification;
using Quarolor.Contracts.DataTransferObjects.Survay;
using Quarolor.Contracts.DataTransferObjects.User;
using MibeBex.DependencyServices;
using MibeBex.Helpers;
using MibeBex.Models;
using MibeBex.Models.Settings;
using Com.OneSignal;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MibeBex.Services
{
    public class EventClient
    {
        /// <summary>
        /// The 5-second timeout applies to every request; a slower call is cancelled and comes back
        /// from ToService as LocalError. BaseAddress lets the endpoints below use relative paths.
        /// </summary>
        HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(5), BaseAddress = new Uri(App.ServiceAddress) };
        private string token;
        /// <summary>
        /// Cached profile; null means GetUser must fetch it.
        /// </summary>
        private UserModel user = null;

        public void SetToken(string token)
        {
            this.token = token;
            // Removing first keeps a single Authorization value when the token is replaced.
            client.DefaultRequestHeaders.Remove("Authorization");
            client.DefaultRequestHeaders.Add("Authorization", "bearer " + token);
			if ((Device.RuntimePlatform == Device.iOS) || (Device.RuntimePlatform == Device.Android))
			{
				// Removing first keeps only one Accept-Language value when the token is set again.
				client.DefaultRequestHeaders.Remove("Accept-Language");
				// The culture comes from the platform's ILocalize service registered with
				// DependencyService; on other platforms this method sets no Accept-Language.
				client.DefaultRequestHeaders.Add("Accept-Language", DependencyService.Get<ILocalize>().GetCurrentCultureInfo().ToString());
			}
        }

        /// <summary>
        /// Removes the request header of this name.
        /// </summary>
        public void RemoveToken(string name)
        {
            // Remove returns false rather than failing when the header is absent; passing
            // 'Authorization' undoes the bearer header set by SetToken.
            client.DefaultRequestHeaders.Remove(name);
        }

        public async Task<UserModel> GetUser()
        {
            // Fetches when nothing is cached or when the cached user has neither a username nor an
            // email. The failure placeholder below is exactly such a user, so a failed lookup is
            // retried on the next call.
            if (user == null || (string.IsNullOrEmpty(user.Username) && string.IsNullOrEmpty(user.Email)))
            {
                var r = await ToService<string, UserDTO>.Get(client, "", "/api/user/getinfo");
                if (r.Status == EServiceResponseStatus.Success)
                {
                    user = new UserModel
                    {
                        Username = r.Data.Username,
                        Email = r.Data.Email,
                        CreatedDate = r.Data.CreatedDate
                    };
                }
                else
                {
                    // Failure still leaves a non-null user, for example after a timeout: Username
                    // and Email are empty and CreatedDate is the local current time.
                    user = new UserModel
                    {
                        Username = string.Empty,
                        Email = string.Empty,
                        CreatedDate = DateTime.Now
                    };
                }
            }
            return user;
        }

        public async Task<LoginSuccessModel> Login(LoginModel model)
        {
            return await ToService<LoginModel, LoginSuccessModel>.Login(client, model);
        }

        public async Task<ServiceResponseDTO<ResultDTO>> Register(RegisterDTO model)
        {
            return await ToService<RegisterDTO, ResultDTO>.Post(client, model, "/api/account/register");
        }

        public async Task<ServiceResponseDTO<ForgotPasswordResultDTO>> ResetPassword(ForgotPasswordDTO model)
        {
            return await ToService<ForgotPasswordDTO, ForgotPasswordResultDTO>.Post(client, model, "/api/account/forgotpassword");
        }

        public async Task<ServiceResponseDTO<EventDTO[]>> GetEvents()
        {
            return await ToService<string, EventDTO[]>.Get(client, "", "/api/event/events");
        }

        public async Task<ServiceResponseDTO<EventDTO[]>> GetMyEvents()
        {
            return await ToService<string, EventDTO[]>.Get(client, "", "/api/event/getmyevents");
        }

        public async Task<ServiceResponseDTO<ResultDTO>> SubscribeEvent(EventSubscribeDTO model)
        {
            var answer = await ToService<EventSubscribeDTO, ResultDTO>.Post(client, model, "/api/event/subscribe");
            if (answer.Status.Equals(EServiceResponseStatus.Success))
            {
                // Tag key and value are both the event key. The tag is sent only after the server
                // confirms, so a failed subscribe leaves the push tags unchanged.
                OneSignal.Current.SendTag(model.EventKey, model.EventKey);
            }
            return answer;
        }

        public async Task<ServiceResponseDTO<ResultDTO>> UnSubscribeEvent(EventSubscribeDTO model)
        {
            var answer = await ToService<EventSubscribeDTO, ResultDTO>.Post(client, model, "/api/event/unsubscribe");
            if (answer.Status.Equals(EServiceResponseStatus.Success))
            {
                // Deleting by the same key removes the tag that SubscribeEvent added.
                OneSignal.Current.DeleteTag(model.EventKey);
            }
            return answer;
        }

        public async Task<ServiceResponseDTO<FlowDetailDTO>> GetFlowDetail(int FlowId)
        {
            // For example, FlowId 12 requests '/api/event/flowdetails?id=12'.
            return await ToService<string, FlowDetailDTO>.Get(client, FlowId.ToString(), "/api/event/flowdetails?id=");
        }

        public async Task<ServiceResponseDTO<FlowDTO[]>> GetEventDetail(string EventId)
        {
            // EventId is inserted after '?key=' without encoding.
            return await ToService<string, FlowDTO[]>.Get(client, EventId, "/api/event/detail?key=");
        }

        public async Task<ServiceResponseDTO<int>> GetNumberofParticipant(string EventId)
        {
            return await ToService<int, int>.Get(client, EventId, "/api/event/participantnumber?eventKey=");
        }

        public async Task<ServiceResponseDTO<NotificationDTO[]>> GetNotification(string EventId)
        {
            return await ToService<string, NotificationDTO[]>.Get(client, EventId, "/api/notification/notifications?eventKey=");
        }

		public async Task<ServiceResponseDTO<RegisteredEventTagsDTO[]>> GetTags()
		{
            return await ToService<string, RegisteredEventTagsDTO[]>.Get(client, "", "/api/event/tags");
		}

        public async Task<ServiceResponseDTO<ResultDTO>> UpdateUsername(UpdateUserDTO model)
        {
            var answer = await ToService<UpdateUserDTO, ResultDTO>.Post(client, model, "/api/user/usernameupdate");
            // Cleared whatever the outcome, so the next GetUser call reloads from the server even
            // if this update failed.
            user = null;
            return answer;
        }

        public async Task<ServiceResponseDTO<ResultDTO>> UpdateEmail(UpdateUserDTO model)
        {
            var answer = await ToService<UpdateUserDTO, ResultDTO>.Post(client, model, "/api/user/emailupdate");
            // Same cache reset as in UpdateUsername.
            user = null;
            return answer;
        }

        public async Task<ServiceResponseDTO<ResultDTO>> UpdatePassword(UpdateUserDTO model)
        {
            var answer = await ToService<UpdateUserDTO, ResultDTO>.Post(client, model, "/api/user/passwordupdate");
            // Same cache reset as in UpdateUsername.
            user = null;
            return answer;
        }

        public async Task<ServiceResponseDTO<DateTime>> GetCurrentTime()
        {
            // Newtonsoft parses the DateTime from the envelope's Data; on failure, Data is
            // default(DateTime).
            return await ToService<string, DateTime>.Get(client, "", "/api/user/servertime");
        }

		public async Task<ServiceResponseDTO<SurvayQuestionDTO[]>> GetSurveys(string EventId)
		{
			return await ToService<string, SurvayQuestionDTO[]>.Get(client, EventId, "/api/survay/survays?EventKey=");
		}

		public async Task<ServiceResponseDTO<OptionDTO[]>> GetSurveyAnswers(int QuestionId)
		{
            return await ToService<string, OptionDTO[]>.Get(client, QuestionId.ToString(), "/api/survay/options?questionId=");
		}

		public async Task<ServiceResponseDTO<ResultDTO>> PostAnswer(SurvayAnswerDTO answer)
		{
			return await ToService<SurvayAnswerDTO, ResultDTO>.Post(client, answer, "/api/survay/survayanswer");
		}

		public async Task<ServiceResponseDTO<QuarolorFilterDTO[]>> GetCategories()
		{
			// Categories and cities share one endpoint and differ only in the filterType query
			// value.
			return await ToService<string, QuarolorFilterDTO[]>.Get(client, "", "/api/user/quarolorfilters?filterType=1");
		}

		public async Task<ServiceResponseDTO<QuarolorFilterDTO[]>> GetCities()
		{
			return await ToService<string, QuarolorFilterDTO[]>.Get(client, "", "/api/user/quarolorfilters?filterType=2");
		}

		public async Task<ServiceResponseDTO<ResultDTO>> UpdateFilters(AddQuarolorFilterDTO filter)
		{
			return await ToService<AddQuarolorFilterDTO, ResultDTO>.Post(client, filter, "/api/user/addorupdatequarolorfilter");
		}
		
	}
}
