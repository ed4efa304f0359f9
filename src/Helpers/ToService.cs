/*
 * Wraps backend HTTP calls and turns each outcome into a status result. Post sends the model as a
 * UTF-8 JSON body, and Get appends a parameter to the URI. Both expect a 200 response whose body
 * is itself a ServiceResponseDTO envelope, and they keep its Data only when the envelope's Status
 * is Success. Login instead posts a form-encoded password grant and reads the access token from an
 * untyped JSON object. Each method seeds a failure result, overwrites it on every branch, and maps
 * caught exceptions to LocalError with the exception message.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Quarolor.Contracts;
using MibeBex.Models;
using Newtonsoft.Json;
using Constants = Quarolor.Contracts.Constants;

namespace MibeBex.Helpers
{
    /// <summary>
    /// T is the request body type serialized by Post; U is the type of Data in the returned
    /// envelope.
    /// </summary>
    public class ToService<T, U>
    {
        public static async Task<ServiceResponseDTO<U>> Post(HttpClient client, T model, string uri)
        {
            // Seeded with a failure status and code, so the result reports Success only when the
            // server's envelope says so.
            var Result = new ServiceResponseDTO<U>();
            Result.Data = default(U);
            Result.Status = Constants.EServiceResponseStatus.BaseError;
            Result.Code = Constants.EServiceResponseCode.LOCALERROR_333;
            try
            {
                // Newtonsoft serializes the whole model with default settings, and the content
                // type marks it as a JSON body.
                var content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync(uri, content);

                // Only 200 counts as success here; a 201, a 204 or any other 2xx status falls
                // through to the else branch.
                if (response.StatusCode == HttpStatusCode.OK)
                {

                    string answer = await response.Content.ReadAsStringAsync();
                    // The body must be a full envelope with Status, Code, Messages and Data, not a
                    // bare U, because a 200 alone does not mean the operation succeeded; an
                    // exception from parsing or from reading r.Status goes to the catch.
                    ServiceResponseDTO<U> r = JsonConvert.DeserializeObject<ServiceResponseDTO<U>>(answer);
                    if (r.Status.Equals(Constants.EServiceResponseStatus.Success))
                    {
                        Result.Data = r.Data;
                        Result.Status = Constants.EServiceResponseStatus.Success;
                        // Code is set to SUCCESS_1 rather than copied from the server.
                        Result.Code = Constants.EServiceResponseCode.SUCCESS_1;
                    }
                    else
                    {
                        Result.Data = default(U);
                        Result.Status = r.Status;
                        Result.Code = r.Code;
                        // Server messages are copied only when present, so a null list from the
                        // server never replaces the local one.
                        if (r.Messages != null) Result.Messages = r.Messages;
                    }
                }
                else
                {
                    // Any non-200 status, for example 404 or 500, is reported as UnAuthorized with
                    // UNAUTHORIZED_24, not only 401.
                    Result.Data = default(U);
                    Result.Status = Constants.EServiceResponseStatus.UnAuthorized;
                    Result.Code = Constants.EServiceResponseCode.UNAUTHORIZED_24;
                }
            }
            catch (Exception e)
            {
                Result.Data = default(U);
                Result.Status = Constants.EServiceResponseStatus.LocalError;
                Result.Code = Constants.EServiceResponseCode.LOCALERROR_333;
                // Reached on network failures, on the client's Timeout (a TaskCanceledException)
                // and on JSON parse errors, with the message prefixed by 'Error : '.
                Result.Messages.Add(new MessageDTO(Constants.EMessageType.SYSTEM, "", "", "Error : " + e.Message));
            }

            return Result;
        }

        public static async Task<ServiceResponseDTO<U>> Get(HttpClient client, string Param, string uri)
        {
            var Result = new ServiceResponseDTO<U>();
            Result.Data = default(U);
            Result.Status = Constants.EServiceResponseStatus.BaseError;
            Result.Code = Constants.EServiceResponseCode.LOCALERROR_333;
            try
            {
                // Uri and Param are joined without encoding: uri '/api/event/flowdetails?id=' with
                // Param '7' requests '/api/event/flowdetails?id=7', so Param must already be
                // URL-safe.
                HttpResponseMessage response = await client.GetAsync(uri + Param);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    string answer = await response.Content.ReadAsStringAsync();
                    ServiceResponseDTO<U> r = JsonConvert.DeserializeObject<ServiceResponseDTO<U>>(answer);
                    if (r.Status.Equals(Constants.EServiceResponseStatus.Success))
                    {
                        Result.Data = r.Data;
                        Result.Status = Constants.EServiceResponseStatus.Success;
                        Result.Code = Constants.EServiceResponseCode.SUCCESS_1;
                    }
                    else
                    {
                        Result.Data = default(U);
                        Result.Status = r.Status;
                        Result.Code = r.Code;
                        if (r.Messages != null) Result.Messages = r.Messages;
                    }
                }
                else
                {
                    Result.Data = default(U);
                    Result.Status = Constants.EServiceResponseStatus.UnAuthorized;
                    Result.Code = Constants.EServiceResponseCode.UNAUTHORIZED_24;
                }
            }
            catch (Exception e)
            {
                Result.Data = default(U);
                Result.Status = Constants.EServiceResponseStatus.LocalError;
                Result.Code = Constants.EServiceResponseCode.LOCALERROR_333;
                Result.Messages.Add(new MessageDTO(Constants.EMessageType.SYSTEM, "", "", "Error : " + e.Message));
            }
            return Result;
        }


        public static async Task<LoginSuccessModel> Login(HttpClient client, LoginModel model)
        {
            LoginSuccessModel Result = new LoginSuccessModel();
            try
            {
                // An OAuth2 password grant sent as application/x-www-form-urlencoded, with the
                // email in the username field.
                var content = new FormUrlEncodedContent(new[]
                {
                new KeyValuePair<string, string>("grant_type", "password"),
                new KeyValuePair<string, string>("username", model.Email),
                new KeyValuePair<string, string>("password", model.Password)
                });
                HttpResponseMessage response = await client.PostAsync("api/account/token", content);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    string answer = await response.Content.ReadAsStringAsync();


                    // The token response is read untyped, and only its access_token field is kept.
                    dynamic stuff = JsonConvert.DeserializeObject(answer);
                    Result.Token = stuff.access_token;
                    Result.Status = Constants.EServiceResponseStatus.Success;
                    Result.Code = Constants.EServiceResponseCode.SUCCESS_1;
                }
                else if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    // A 400 is reported as Error, while other non-200 statuses are UnAuthorized;
                    // both carry UNAUTHORIZED_24, so callers must check Status to tell them apart.
                    Result.Token = "";
                    Result.Status = Constants.EServiceResponseStatus.Error;
                    Result.Code = Constants.EServiceResponseCode.UNAUTHORIZED_24;
                }
                else
                {
                    Result.Token = string.Empty;
                    Result.Status = Constants.EServiceResponseStatus.UnAuthorized;
                    Result.Code = Constants.EServiceResponseCode.UNAUTHORIZED_24;
                }
            }
            catch (Exception e)
            {
                Result.Token = string.Empty;
                Result.Status = Constants.EServiceResponseStatus.LocalError;
                Result.Code = Constants.EServiceResponseCode.LOCALERROR_333;
                Result.Messages.Add(new MessageDTO(Constants.EMessageType.SYSTEM, "", "", "Error : " + e.Message));
            }
            return Result;
        }
    }
}
