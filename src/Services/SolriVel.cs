/*
 * Calls a remote HTTP service. Each public static method builds a flat JSON request from its
 * arguments, posts it to a fixed path under FullHost with a fresh HttpClient, and maps the JSON
 * array in the reply to model objects. Methods that return one record read only the array's first
 * element. Methods that return lists turn every element into a model, in reply order. The methods
 * share only the host constants and _settings, so they need no setup and can be called in any
 * order. No failure reaches the caller as an exception: methods returning OutputSelect report it
 * through out_err "Y" and a message, and the others return an empty collection or a newly
 * constructed model.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorlaTro.Services
{
    /// <summary>
    /// Keeps no per-call state. Each method creates and disposes its own request content and
    /// HttpClient, so separate calls share nothing but the constants and the serializer settings
    /// declared below.
    /// </summary>
    public static class SolriVel
    {
        /// <summary>
        /// Scheme and host name placed in front of every request path through FullHost. Every
        /// method builds its URL from FullHost, so changing this value moves all endpoints at once.
        /// </summary>
        public const string Host = "http://api.hrportal.example";
        /// <summary>
        /// Kept as a string so it can be joined directly into the URL. FullHost checks it for
        /// emptiness before it adds the colon separator.
        /// </summary>
        public const string Port = "3000";

        /// <summary>
        /// Passed to every DeserializeObject call in the class. With nulls ignored, a JSON null in
        /// a reply leaves the model property at whatever value the model's initializer set, instead
        /// of overwriting it with null. Requests are serialized without these settings, so a null
        /// value in a request dictionary would still be written as JSON null.
        /// </summary>
        static JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        };

        /// <summary>
        /// Built again on each read. With Port "3000", the result is Host followed by ":3000". If
        /// Port were empty, the conditional adds no colon and appends nothing, so the result would
        /// be Host alone. Trim removes spaces around the port text before it is appended.
        /// </summary>
        public static string FullHost
        {
            get { return Host + (string.IsNullOrEmpty(Port) ? "" : ":") + Port.Trim(); }
        }

        /// <summary>
        /// Posts the user id, the password and the version string (sent under the location key) to
        /// the login path, then returns the first record of the reply. The token, telno, otpcode
        /// and out_* keys are sent as empty strings, so the body always has the same key set. Each
        /// null argument is replaced by an empty string. Without that replacement, the default
        /// serializer settings would write a JSON null.
        /// </summary>
        public async static Task<Models.OutputSelect> SignIn(string username, string password, string version)
        {
            try
            {
                // Only the path after FullHost differs between endpoints. Several later methods
                // share a path and differ only in the action value and the keys they send.
                var uri = FullHost + "/api/center/login";
                var sendData = new Dictionary<string, object>
                {
                    { "token", string.Empty },
                    { "action", "S" },
                    { "userid" , username == null ? string.Empty : username },
                    { "password" , password == null ? string.Empty : password },
                    { "telno" , string.Empty },
                    { "otpcode" , string.Empty },
                    { "output_select" , "Y" },
                    { "location" , version == null ? string.Empty : version },
                    { "out_code" , string.Empty },
                    { "out_msg" , string.Empty },
                    { "out_err" , string.Empty }
                };

                // The dictionary is serialized into one JSON object, sent as UTF-8 with an
                // application/json content type. Both usings dispose the content and the client
                // after the reply body has been read, because the return statements sit inside the
                // blocks.
                using (var content = new StringContent(JsonConvert.SerializeObject(sendData), Encoding.UTF8, "application/json"))
                using (var client = new HttpClient())
                {
                    // PostAsync completes normally for any HTTP status code. Only transport
                    // problems, such as an unreachable host or a timeout, throw here, and the
                    // catch below turns them into an error result.
                    HttpResponseMessage httpResponse = await client.PostAsync(uri, content);
                    // Only 2xx statuses reach the parsing branch. Any other status skips the body
                    // entirely and falls through to the fixed error result.
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        // The reply body must be a JSON array. A JSON object, an empty body or
                        // non-JSON text makes JArray.Parse throw, and the catch reports the
                        // parser's message as out_msg.
                        var raw = JArray.Parse(httpResponse.Content.ReadAsStringAsync().Result);
                        // Only element 0 is used, and any further elements are ignored. An empty
                        // array makes the indexer throw ArgumentOutOfRangeException, so an empty
                        // reply comes back as out_err "Y" carrying that exception's text instead
                        // of a server message.
                        return JsonConvert.DeserializeObject<Models.OutputSelect>(raw[0].ToString(), _settings);
                    }

                    // Returned for every non-success status with the same text and out_code 0, so
                    // the caller cannot tell which status code the server sent.
                    return new Models.OutputSelect { out_err = "Y", out_msg = "Error!! Please try again", out_code = 0 };
                }
            }
            catch (Exception ex)
            {
                // One handler covers network errors, malformed JSON, an empty reply array and
                // deserialization failures. The exception's Message becomes out_msg, and out_err
                // is set to "Y" just as in the status-failure result.
                return new Models.OutputSelect { out_err = "Y", out_msg = ex.Message, out_code = 0 };
            }
        }

        /// <summary>
        /// Fetches the menu entries for one user and turns each element of the reply array into a
        /// Menu. Unlike SignIn, every failure path returns an empty collection, so an empty menu
        /// and a failed request look the same to the caller.
        /// </summary>
        public async static Task<ObservableCollection<Models.Menu>> GetMenu(string username)
        {
            try
            {
                var uri = FullHost + "/api/center/menu";
                var sendData = new Dictionary<string, object>
                {
                    { "action", "S" },
                    { "userid" , username == null ? string.Empty : username },
                    { "output_select" , "Y" },
                    { "location" , string.Empty },
                    { "out_code" , string.Empty },
                    { "out_msg" , string.Empty },
                    { "out_err" , string.Empty }
                };

                using (var content = new StringContent(JsonConvert.SerializeObject(sendData), Encoding.UTF8, "application/json"))
                using (var client = new HttpClient())
                {
                    // An exception here or in any later step skips the loop and lands in the bare
                    // catch, which discards the error details.
                    HttpResponseMessage httpResponse = await client.PostAsync(uri, content);
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        // As in SignIn, a reply that is not a JSON array throws here, and the
                        // method then returns an empty collection rather than a message.
                        JArray raw = JArray.Parse(httpResponse.Content.ReadAsStringAsync().Result);

                        var returnValue = new ObservableCollection<Models.Menu>();
                        // When raw.Count is 0 the loop never runs, so an empty reply array yields
                        // an empty collection. For example, three elements produce three Menu
                        // items in the server's order.
                        for (int i = 0; i < raw.Count; i++)
                        {
                            // Each element is turned back into JSON text with ToString and then
                            // deserialized again with _settings. If one element cannot be
                            // converted, the exception abandons the items already added, because
                            // the catch returns a new empty collection.
                            Models.Menu menuObject = JsonConvert.DeserializeObject<Models.Menu>(raw[i].ToString(), _settings);
                            returnValue.Add(menuObject);
                        }
                        return returnValue;
                    }

                    // Non-success status: an empty collection, without reading the body.
                    return new ObservableCollection<Models.Menu>();
                }
            }
            catch
            {
                return new ObservableCollection<Models.Menu>();
            }
        }

        /// <summary>
        /// Looks up branches for a user. br_code and searchtext are sent as extra keys, with nulls
        /// replaced by empty strings. The reply is handled the same way as in GetMenu: one Branch
        /// per array element, in order, and an empty collection on any failure.
        /// </summary>
        public async static Task<ObservableCollection<Models.Branch>> GetBranch(string username, string br_code, string searchtext)
        {
            try
            {
                var uri = FullHost + "/api/center/branch";
                var sendData = new Dictionary<string, object>
                {
                    { "action", "S" },
                    { "userid" , username == null ? string.Empty : username },
                    { "br_code" , br_code == null ? string.Empty : br_code },
                    { "searchtext" , searchtext == null ? string.Empty : searchtext }
                };

                // The request has only four keys. This endpoint receives no out_* or location
                // placeholders, unlike the login and menu requests.
                using (var content = new StringContent(JsonConvert.SerializeObject(sendData), Encoding.UTF8, "application/json"))
                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResponse = await client.PostAsync(uri, content);
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        JArray raw = JArray.Parse(httpResponse.Content.ReadAsStringAsync().Result);

                        var returnValue = new ObservableCollection<Models.Branch>();
                        for (int i = 0; i < raw.Count; i++)
                        {
                            // Each element is deserialized on its own. Keys that are missing or
                            // null in that element leave the matching Branch property at its
                            // initial value.
                            Models.Branch branchObject = JsonConvert.DeserializeObject<Models.Branch>(raw[i].ToString(), _settings);
                            returnValue.Add(branchObject);
                        }
                        return returnValue;
                    }

                    return new ObservableCollection<Models.Branch>();
                }
            }
            catch
            {
                // Status failures and exceptions both end as an empty collection, so a caller
                // cannot tell them apart from a search with no matches.
                return new ObservableCollection<Models.Branch>();
            }
        }

        /// <summary>
        /// Sends action "C" with a check code and a check type for the user, then returns the first
        /// reply record as an OutputSelect. Errors are reported the same way as in SignIn: a
        /// non-success status gives the fixed message, and any exception, including an empty reply
        /// array, gives its own message, both with out_err "Y".
        /// </summary>
        public async static Task<Models.OutputSelect> CheckMemberVspace(string username, string checkcode, string checktype)
        {
            try
            {
                var uri = FullHost + "/api/center/vspace";
                var sendData = new Dictionary<string, object>
                {
                    { "action", "C" },
                    { "userid" , username == null ? string.Empty : username },
                    { "checkcode" , checkcode == null ? string.Empty : checkcode },
                    { "checktype" , checktype == null ? string.Empty : checktype }
                };

                using (var content = new StringContent(JsonConvert.SerializeObject(sendData), Encoding.UTF8, "application/json"))
                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResponse = await client.PostAsync(uri, content);
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        var raw = JArray.Parse(httpResponse.Content.ReadAsStringAsync().Result);
                        // The server's own out_err, out_msg and out_code values pass through
                        // unchanged. This method adds no check of its own on the result.
                        return JsonConvert.DeserializeObject<Models.OutputSelect>(raw[0].ToString(), _settings);
                    }

                    return new Models.OutputSelect { out_err = "Y", out_msg = "Error!! Please try again", out_code = 0 };
                }
            }
            catch (Exception ex)
            {
                return new Models.OutputSelect { out_err = "Y", out_msg = ex.Message, out_code = 0 };
            }
        }

        /// <summary>
        /// The one-argument overload puts the same phone number under both userid and mobile and
        /// uses action "I". The three-argument overload below uses action "U", takes userid from
        /// the employee code and adds idcardno. Both post to the same path.
        /// </summary>
        public async static Task<Models.OutputSelect> RequestOTP(string phoneNumber)
        {
            try
            {
                var uri = FullHost + "/api/center/requestotp";
                var sendData = new Dictionary<string, object>
                {
                    { "action", "I" },
                    { "userid" , phoneNumber == null ? string.Empty : phoneNumber },
                    { "mobile" , phoneNumber == null ? string.Empty : phoneNumber },
                };

                using (var content = new StringContent(JsonConvert.SerializeObject(sendData), Encoding.UTF8, "application/json"))
                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResponse = await client.PostAsync(uri, content);
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        var raw = JArray.Parse(httpResponse.Content.ReadAsStringAsync().Result);
                        // The first reply element is returned as is. A null phone number was
                        // already sent as two empty strings, so any complaint about it can come
                        // only from the server's reply.
                        return JsonConvert.DeserializeObject<Models.OutputSelect>(raw[0].ToString(), _settings);
                    }

                    return new Models.OutputSelect { out_err = "Y", out_msg = "Error!! Please try again", out_code = 0 };
                }
            }
            catch (Exception ex)
            {
                return new Models.OutputSelect { out_err = "Y", out_msg = ex.Message, out_code = 0 };
            }
        }

        /// <summary>
        /// Overload resolution selects this version only when all three strings are passed. Here
        /// userid carries empcode, not the phone number, and idcardno is an extra key that the
        /// one-argument form never sends.
        /// </summary>
        public async static Task<Models.OutputSelect> RequestOTP(string phoneNumber, string empcode, string idcardno)
        {
            try
            {
                var uri = FullHost + "/api/center/requestotp";
                var sendData = new Dictionary<string, object>
                {
                    { "action", "U" },
                    { "userid" , empcode == null ? string.Empty : empcode },
                    { "mobile" , phoneNumber == null ? string.Empty : phoneNumber },
                    { "idcardno" , idcardno == null ? string.Empty : idcardno }
                };

                using (var content = new StringContent(JsonConvert.SerializeObject(sendData), Encoding.UTF8, "application/json"))
                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResponse = await client.PostAsync(uri, content);
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        var raw = JArray.Parse(httpResponse.Content.ReadAsStringAsync().Result);
                        // Same response handling as the other overload: element 0 only, and
                        // out_err "Y" with the exception message if the array is empty.
                        return JsonConvert.DeserializeObject<Models.OutputSelect>(raw[0].ToString(), _settings);
                    }

                    return new Models.OutputSelect { out_err = "Y", out_msg = "Error!! Please try again", out_code = 0 };
                }
            }
            catch (Exception ex)
            {
                return new Models.OutputSelect { out_err = "Y", out_msg = ex.Message, out_code = 0 };
            }
        }

        /// <summary>
        /// Sends a whole profile plus the OTP to the profile path with an action chosen by the
        /// caller. userid is filled from the profile's own username, whereas UpdateProfile takes
        /// userid from a separate argument. A null userProfiles throws on the first property read,
        /// before any request is sent, and comes back as out_err "Y" with that exception's message.
        /// </summary>
        public async static Task<Models.OutputSelect> SignUp(Models.UserProfiles userProfiles, string otp, string action)
        {
            try
            {
                var uri = FullHost + "/api/vconnect/updateprofile";
                // Same key set as GetUserProfiles, SearchUserProfiles and UpdateProfile, which
                // post to the same path. The action is passed through unchanged and, unlike the
                // string fields, is not replaced when null, so a null action is sent as JSON null.
                // objid is sent as given, and searchtext is always empty here.
                var sendData = new Dictionary<string, object>
                {
                    { "action", action },
                    { "userid" , userProfiles.username == null ? string.Empty : userProfiles.username },
                    { "objid" , userProfiles.objid },
                    { "username" , userProfiles.username == null ? string.Empty : userProfiles.username },
                    { "userpass" , userProfiles.userpass == null ? string.Empty : userProfiles.userpass },
                    { "usergroup" , userProfiles.usergroup == null ? string.Empty : userProfiles.usergroup },
                    { "usertype" , userProfiles.usertype == null ? string.Empty : userProfiles.usertype },
                    { "empcode" , userProfiles.empcode == null ? string.Empty : userProfiles.empcode },
                    { "title_th" , userProfiles.title_th == null ? string.Empty : userProfiles.title_th },
                    { "firstname_th" , userProfiles.firstname_th == null ? string.Empty : userProfiles.firstname_th },
                    { "lastname_th" , userProfiles.lastname_th == null ? string.Empty : userProfiles.lastname_th },
                    { "title_en" , userProfiles.title_en == null ? string.Empty : userProfiles.title_en },
                    { "firstname_en" , userProfiles.firstname_en == null ? string.Empty : userProfiles.firstname_en },
                    { "lastname_en" , userProfiles.lastname_en == null ? string.Empty : userProfiles.lastname_en },
                    { "idcardno" , userProfiles.idcardno == null ? string.Empty : userProfiles.idcardno },
                    { "nickname" , userProfiles.nickname == null ? string.Empty : userProfiles.nickname },
                    { "present_address" , userProfiles.present_address == null ? string.Empty : userProfiles.present_address },
                    { "moo" , userProfiles.moo == null ? string.Empty : userProfiles.moo },
                    { "soi" , userProfiles.soi == null ? string.Empty : userProfiles.soi },
                    { "road" , userProfiles.road == null ? string.Empty : userProfiles.road },
                    { "sub_district" , userProfiles.sub_district == null ? string.Empty : userProfiles.sub_district },
                    { "districts" , userProfiles.districts == null ? string.Empty : userProfiles.districts },
                    { "province" , userProfiles.province == null ? string.Empty : userProfiles.province },
                    { "post_code" , userProfiles.post_code == null ? string.Empty : userProfiles.post_code },
                    { "telephone" , userProfiles.telephone == null ? string.Empty : userProfiles.telephone },
                    { "mobile" , userProfiles.mobile == null ? string.Empty : userProfiles.mobile },
                    { "email" , userProfiles.email == null ? string.Empty : userProfiles.email },
                    { "imagefilename" , userProfiles.imagefilename == null ? string.Empty : userProfiles.imagefilename },
                    { "brcode" , userProfiles.brcode == null ? string.Empty : userProfiles.brcode },
                    { "department" , userProfiles.department == null ? string.Empty : userProfiles.department },
                    { "position" , userProfiles.position == null ? string.Empty : userProfiles.position },
                    { "remark" , userProfiles.remark == null ? string.Empty : userProfiles.remark },
                    { "pstatus" , userProfiles.pstatus == null ? string.Empty : userProfiles.pstatus },
                    { "otp" , otp == null ? string.Empty : otp },
                    { "searchtext" , string.Empty }
                };

                using (var content = new StringContent(JsonConvert.SerializeObject(sendData), Encoding.UTF8, "application/json"))
                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResponse = await client.PostAsync(uri, content);
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        var raw = JArray.Parse(httpResponse.Content.ReadAsStringAsync().Result);
                        // The reply for this write call is read as a status record (OutputSelect),
                        // not as a profile, even though the same path returns UserProfiles records
                        // in GetUserProfiles.
                        return JsonConvert.DeserializeObject<Models.OutputSelect>(raw[0].ToString(), _settings);
                    }

                    return new Models.OutputSelect { out_err = "Y", out_msg = "Error!! Please try again", out_code = 0 };
                }
            }
            catch (Exception ex)
            {
                return new Models.OutputSelect { out_err = "Y", out_msg = ex.Message, out_code = 0 };
            }
        }

        /// <summary>
        /// Loads one profile with action "L". Only userid and username carry the given name; objid
        /// is 0 and every other field is an empty string, so the request keeps the full profile key
        /// set. The first array element becomes the result. Any failure, including an empty array,
        /// returns a new UserProfiles rather than null, so the caller receives an object holding
        /// only initial values.
        /// </summary>
        public async static Task<Models.UserProfiles> GetUserProfiles(string username)
        {
            try
            {
                var uri = FullHost + "/api/vconnect/updateprofile";
                var sendData = new Dictionary<string, object>
                {
                    { "action", "L" },
                    { "userid" , username == null ? string.Empty : username },
                    { "objid" , 0 },
                    { "username" , username == null ? string.Empty : username },
                    { "userpass" , string.Empty },
                    { "usergroup" , string.Empty },
                    { "usertype" , string.Empty },
                    { "empcode" , string.Empty },
                    { "title_th" , string.Empty },
                    { "firstname_th" , string.Empty },
                    { "lastname_th" , string.Empty },
                    { "title_en" , string.Empty },
                    { "firstname_en" , string.Empty },
                    { "lastname_en" , string.Empty },
                    { "idcardno" , string.Empty },
                    { "nickname" , string.Empty },
                    { "present_address" , string.Empty },
                    { "moo" , string.Empty },
                    { "soi" , string.Empty },
                    { "road" , string.Empty },
                    { "sub_district" , string.Empty },
                    { "districts" , string.Empty },
                    { "province" , string.Empty },
                    { "post_code" , string.Empty },
                    { "telephone" , string.Empty },
                    { "mobile" , string.Empty },
                    { "email" , string.Empty },
                    { "imagefilename" , string.Empty },
                    { "brcode" , string.Empty },
                    { "department" , string.Empty },
                    { "position" , string.Empty },
                    { "remark" , string.Empty },
                    { "pstatus" , string.Empty },
                    { "otp" , string.Empty },
                    { "searchtext" , string.Empty }
                };

                using (var content = new StringContent(JsonConvert.SerializeObject(sendData), Encoding.UTF8, "application/json"))
                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResponse = await client.PostAsync(uri, content);
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        var raw = JArray.Parse(httpResponse.Content.ReadAsStringAsync().Result);
                        // A reply with more than one element still yields only the first profile.
                        // SearchUserProfiles is the method that reads every element.
                        return JsonConvert.DeserializeObject<Models.UserProfiles>(raw[0].ToString(), _settings);
                    }

                    // Non-success status: a default-constructed profile, with the body left
                    // unread.
                    return new Models.UserProfiles();
                }
            }
            catch
            {
                return new Models.UserProfiles();
            }
        }

        /// <summary>
        /// Searches profiles with the same request layout as GetUserProfiles, using action "S". The
        /// br_name argument is sent under the remark key and searchtext under its own key. Each
        /// reply element becomes one UserProfiles in reply order, and any failure gives an empty
        /// collection.
        /// </summary>
        public async static Task<ObservableCollection<Models.UserProfiles>> SearchUserProfiles(string username, string br_name, string searchtext)
        {
            try
            {
                var uri = FullHost + "/api/vconnect/updateprofile";
                var sendData = new Dictionary<string, object>
                {
                    { "action", "S" },
                    { "userid" , username == null ? string.Empty : username },
                    { "objid" , 0 },
                    { "username" , username == null ? string.Empty : username },
                    { "userpass" , string.Empty },
                    { "usergroup" , string.Empty },
                    { "usertype" , string.Empty },
                    { "empcode" , string.Empty },
                    { "title_th" , string.Empty },
                    { "firstname_th" , string.Empty },
                    { "lastname_th" , string.Empty },
                    { "title_en" , string.Empty },
                    { "firstname_en" , string.Empty },
                    { "lastname_en" , string.Empty },
                    { "idcardno" , string.Empty },
                    { "nickname" , string.Empty },
                    { "present_address" , string.Empty },
                    { "moo" , string.Empty },
                    { "soi" , string.Empty },
                    { "road" , string.Empty },
                    { "sub_district" , string.Empty },
                    { "districts" , string.Empty },
                    { "province" , string.Empty },
                    { "post_code" , string.Empty },
                    { "telephone" , string.Empty },
                    { "mobile" , string.Empty },
                    { "email" , string.Empty },
                    { "imagefilename" , string.Empty },
                    { "brcode" , string.Empty },
                    { "department" , string.Empty },
                    { "position" , string.Empty },
                    { "remark" , br_name == null ? string.Empty : br_name },
                    { "pstatus" , string.Empty },
                    { "otp" , string.Empty },
                    { "searchtext" , searchtext == null ? string.Empty : searchtext }
                };

                using (var content = new StringContent(JsonConvert.SerializeObject(sendData), Encoding.UTF8, "application/json"))
                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResponse = await client.PostAsync(uri, content);
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        // The whole array is parsed before any profile is built, so a malformed
                        // reply fails as a whole rather than partway through.
                        JArray raw = JArray.Parse(httpResponse.Content.ReadAsStringAsync().Result);

                        var returnValue = new ObservableCollection<Models.UserProfiles>();
                        for (int i = 0; i < raw.Count; i++)
                        {
                            // Each profile is deserialized through _settings. A null value in one
                            // record leaves only that record's property at its initial value; it
                            // does not affect the other records.
                            Models.UserProfiles userProfilesObject = JsonConvert.DeserializeObject<Models.UserProfiles>(raw[i].ToString(), _settings);
                            returnValue.Add(userProfilesObject);
                        }
                        return returnValue;
                    }

                    return new ObservableCollection<Models.UserProfiles>();
                }
            }
            catch
            {
                return new ObservableCollection<Models.UserProfiles>();
            }
        }

        /// <summary>
        /// Builds the same body as SignUp, except that userid comes from the username argument
        /// rather than the profile and otp is always sent empty. The userid value and the profile's
        /// username can therefore differ in one request. action and objid are passed through
        /// unchanged.
        /// </summary>
        public async static Task<Models.OutputSelect> UpdateProfile(Models.UserProfiles userProfiles, string username, string action)
        {
            try
            {
                var uri = FullHost + "/api/vconnect/updateprofile";
                var sendData = new Dictionary<string, object>
                {
                    { "action", action },
                    { "userid" , username == null ? string.Empty : username },
                    { "objid" , userProfiles.objid },
                    { "username" , userProfiles.username == null ? string.Empty : userProfiles.username },
                    { "userpass" , userProfiles.userpass == null ? string.Empty : userProfiles.userpass },
                    { "usergroup" , userProfiles.usergroup == null ? string.Empty : userProfiles.usergroup },
                    { "usertype" , userProfiles.usertype == null ? string.Empty : userProfiles.usertype },
                    { "empcode" , userProfiles.empcode == null ? string.Empty : userProfiles.empcode },
                    { "title_th" , userProfiles.title_th == null ? string.Empty : userProfiles.title_th },
                    { "firstname_th" , userProfiles.firstname_th == null ? string.Empty : userProfiles.firstname_th },
                    { "lastname_th" , userProfiles.lastname_th == null ? string.Empty : userProfiles.lastname_th },
                    { "title_en" , userProfiles.title_en == null ? string.Empty : userProfiles.title_en },
                    { "firstname_en" , userProfiles.firstname_en == null ? string.Empty : userProfiles.firstname_en },
                    { "lastname_en" , userProfiles.lastname_en == null ? string.Empty : userProfiles.lastname_en },
                    { "idcardno" , userProfiles.idcardno == null ? string.Empty : userProfiles.idcardno },
                    { "nickname" , userProfiles.nickname == null ? string.Empty : userProfiles.nickname },
                    { "present_address" , userProfiles.present_address == null ? string.Empty : userProfiles.present_address },
                    { "moo" , userProfiles.moo == null ? string.Empty : userProfiles.moo },
                    { "soi" , userProfiles.soi == null ? string.Empty : userProfiles.soi },
                    { "road" , userProfiles.road == null ? string.Empty : userProfiles.road },
                    { "sub_district" , userProfiles.sub_district == null ? string.Empty : userProfiles.sub_district },
                    { "districts" , userProfiles.districts == null ? string.Empty : userProfiles.districts },
                    { "province" , userProfiles.province == null ? string.Empty : userProfiles.province },
                    { "post_code" , userProfiles.post_code == null ? string.Empty : userProfiles.post_code },
                    { "telephone" , userProfiles.telephone == null ? string.Empty : userProfiles.telephone },
                    { "mobile" , userProfiles.mobile == null ? string.Empty : userProfiles.mobile },
                    { "email" , userProfiles.email == null ? string.Empty : userProfiles.email },
                    { "imagefilename" , userProfiles.imagefilename == null ? string.Empty : userProfiles.imagefilename },
                    { "brcode" , userProfiles.brcode == null ? string.Empty : userProfiles.brcode },
                    { "department" , userProfiles.department == null ? string.Empty : userProfiles.department },
                    { "position" , userProfiles.position == null ? string.Empty : userProfiles.position },
                    { "remark" , userProfiles.remark == null ? string.Empty : userProfiles.remark },
                    { "pstatus" , userProfiles.pstatus == null ? string.Empty : userProfiles.pstatus },
                    { "otp" , string.Empty },
                    { "searchtext" , string.Empty }
                };

                using (var content = new StringContent(JsonConvert.SerializeObject(sendData), Encoding.UTF8, "application/json"))
                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResponse = await client.PostAsync(uri, content);
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        var raw = JArray.Parse(httpResponse.Content.ReadAsStringAsync().Result);
                        // As in SignUp, the reply is read as an OutputSelect from element 0, and
                        // the server's result fields come back unchanged.
                        return JsonConvert.DeserializeObject<Models.OutputSelect>(raw[0].ToString(), _settings);
                    }

                    return new Models.OutputSelect { out_err = "Y", out_msg = "Error!! Please try again", out_code = 0 };
                }
            }
            catch (Exception ex)
            {
                // A null userProfiles fails while the dictionary is being built, so nothing is
                // posted and the exception message is returned as out_msg.
                return new Models.OutputSelect { out_err = "Y", out_msg = ex.Message, out_code = 0 };
            }
        }

        /// <summary>
        /// Uploads image bytes as multipart form data to the same path as the profile calls. The
        /// form has a single part named image, and no action, userid or other profile keys are sent
        /// with it.
        /// </summary>
        public async static Task<Models.OutputSelect> UpdateImage(Models.UserProfiles userProfiles, byte[] image)
        {
            try
            {
                var uri = FullHost + "/api/vconnect/updateprofile";
                using (var client = new HttpClient())
                using (var content = new MultipartFormDataContent())
                {
                    // Changes the caller's profile object before the upload, so imagefilename is
                    // updated even when the request later fails. The name is the trimmed mobile
                    // plus ".jpg": a mobile of " 555 " gives "555.jpg". A null mobile gives
                    // ".jpg", because the null-conditional yields null and string concatenation
                    // treats null as empty.
                    userProfiles.imagefilename = userProfiles.mobile?.Trim() + ".jpg";
                    // The bytes are wrapped in a MemoryStream inside a StreamContent part with the
                    // computed file name. A null image makes the MemoryStream constructor throw,
                    // which the catch reports.
                    content.Add(new StreamContent(new MemoryStream(image)), "image", userProfiles.imagefilename);

                    HttpResponseMessage httpResponse = await client.PostAsync(uri, content);
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        var raw = JArray.Parse(httpResponse.Content.ReadAsStringAsync().Result);
                        // The upload reply is parsed like the JSON calls: it must be an array, and
                        // only its first element is used.
                        return JsonConvert.DeserializeObject<Models.OutputSelect>(raw[0].ToString(), _settings);
                    }

                    return new Models.OutputSelect { out_err = "Y", out_msg = "Error!! Please try again", out_code = 0 };
                }
            }
            catch (Exception ex)
            {
                // A null image, a null profile or a transport error all end here with out_err "Y"
                // and the exception message.
                return new Models.OutputSelect { out_err = "Y", out_msg = ex.Message, out_code = 0 };
            }
        }

        /// <summary>
        /// Fetches one summary record for an employee with action "L". The first array element is
        /// deserialized. A non-success status or any exception returns a new HRSummary holding only
        /// its initial values.
        /// </summary>
        public async static Task<Models.HRSummary> GetHrSummary(string username, string empcode)
        {
            try
            {
                var uri = FullHost + "/api/vconnect/gethrsummary";
                var sendData = new Dictionary<string, object>
                {
                    { "action", "L" },
                    { "userid" , username == null ? string.Empty : username },
                    { "empcode" , empcode == null ? string.Empty : empcode }
                };

                using (var content = new StringContent(JsonConvert.SerializeObject(sendData), Encoding.UTF8, "application/json"))
                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResponse = await client.PostAsync(uri, content);
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        var raw = JArray.Parse(httpResponse.Content.ReadAsStringAsync().Result);
                        // Extra array elements are ignored. An empty array throws here, and the
                        // catch then returns the default summary.
                        return JsonConvert.DeserializeObject<Models.HRSummary>(raw[0].ToString(), _settings);
                    }

                    return new Models.HRSummary();
                }
            }
            catch
            {
                return new Models.HRSummary();
            }
        }

        /// <summary>
        /// Lists announcements that match the search text. objid is fixed at 0 here, whereas
        /// GetAnnounce sends a specific objid with action "L" to the same path. Each element
        /// becomes an Announce in reply order, and any failure returns an empty collection.
        /// </summary>
        public async static Task<ObservableCollection<Models.Announce>> SearchAnnounce(string username, string value)
        {
            try
            {
                var uri = FullHost + "/api/vconnect/announce";
                var sendData = new Dictionary<string, object>
                {
                    { "action", "S" },
                    { "userid" , username == null ? string.Empty : username },
                    { "objid" , 0 },
                    { "searchtext" , value == null ? string.Empty : value }
                };

                using (var content = new StringContent(JsonConvert.SerializeObject(sendData), Encoding.UTF8, "application/json"))
                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResponse = await client.PostAsync(uri, content);
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        JArray raw = JArray.Parse(httpResponse.Content.ReadAsStringAsync().Result);

                        var returnValue = new ObservableCollection<Models.Announce>();
                        for (int i = 0; i < raw.Count; i++)
                        {
                            // One Announce per element. A single element that fails to deserialize
                            // empties the whole result through the catch.
                            Models.Announce announceObject = JsonConvert.DeserializeObject<Models.Announce>(raw[i].ToString(), _settings);
                            returnValue.Add(announceObject);
                        }
                        return returnValue;
                    }

                    return new ObservableCollection<Models.Announce>();
                }
            }
            catch
            {
                return new ObservableCollection<Models.Announce>();
            }
        }

        /// <summary>
        /// Fetches one announcement by objid. The decimal argument is written as a JSON number, and
        /// searchtext is sent empty.
        /// </summary>
        public async static Task<Models.Announce> GetAnnounce(string username, decimal objid)
        {
            try
            {
                var uri = FullHost + "/api/vconnect/announce";
                var sendData = new Dictionary<string, object>
                {
                    { "action", "L" },
                    { "userid" , username == null ? string.Empty : username },
                    { "objid" , objid },
                    { "searchtext" , string.Empty }
                };

                using (var content = new StringContent(JsonConvert.SerializeObject(sendData), Encoding.UTF8, "application/json"))
                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResponse = await client.PostAsync(uri, content);
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        var raw = JArray.Parse(httpResponse.Content.ReadAsStringAsync().Result);
                        // Only the first element is used. An empty array or any failure produces a
                        // new Announce rather than null.
                        return JsonConvert.DeserializeObject<Models.Announce>(raw[0].ToString(), _settings);
                    }

                    return new Models.Announce();
                }
            }
            catch
            {
                return new Models.Announce();
            }
        }

        /// <summary>
        /// Sends only action, userid and searchtext. Each reply element becomes a HolidayOfYear in
        /// reply order, and any failure gives an empty collection.
        /// </summary>
        public async static Task<ObservableCollection<Models.HolidayOfYear>> SearchHolidayOfYear(string username, string value)
        {
            try
            {
                var uri = FullHost + "/api/vconnect/holiday";
                var sendData = new Dictionary<string, object>
                {
                    { "action", "S" },
                    { "userid" , username == null ? string.Empty : username },
                    { "searchtext" , value == null ? string.Empty : value }
                };

                using (var content = new StringContent(JsonConvert.SerializeObject(sendData), Encoding.UTF8, "application/json"))
                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResponse = await client.PostAsync(uri, content);
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        JArray raw = JArray.Parse(httpResponse.Content.ReadAsStringAsync().Result);

                        var returnValue = new ObservableCollection<Models.HolidayOfYear>();
                        for (int i = 0; i < raw.Count; i++)
                        {
                            // Deserialized one element at a time, so the returned collection
                            // matches the reply's length and order when every element converts.
                            Models.HolidayOfYear holidayOfObject = JsonConvert.DeserializeObject<Models.HolidayOfYear>(raw[i].ToString(), _settings);
                            returnValue.Add(holidayOfObject);
                        }
                        return returnValue;
                    }

                    return new ObservableCollection<Models.HolidayOfYear>();
                }
            }
            catch
            {
                return new ObservableCollection<Models.HolidayOfYear>();
            }
        }

        /// <summary>
        /// Uses the fixed action string "VE-001" instead of the one-letter codes the other methods
        /// send; the value is sent exactly as written. The first reply element is deserialized into
        /// a Qrcode, and any failure returns a new Qrcode.
        /// </summary>
        public async static Task<Models.Qrcode> GetQrcode(string username, string empcode)
        {
            try
            {
                var uri = FullHost + "/api/vconnect/qrcode";
                var sendData = new Dictionary<string, object>
                {
                    { "action", "VE-001" },
                    { "userid" , username == null ? string.Empty : username },
                    { "empcode" , empcode == null ? string.Empty : empcode }
                };

                using (var content = new StringContent(JsonConvert.SerializeObject(sendData), Encoding.UTF8, "application/json"))
                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResponse = await client.PostAsync(uri, content);
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        var raw = JArray.Parse(httpResponse.Content.ReadAsStringAsync().Result);
                        // A reply holding several records still yields only the first.
                        return JsonConvert.DeserializeObject<Models.Qrcode>(raw[0].ToString(), _settings);
                    }

                    return new Models.Qrcode();
                }
            }
            catch
            {
                return new Models.Qrcode();
            }
        }

        /// <summary>
        /// value1, value2 and value3 are always sent empty, so only userid and empcode carry caller
        /// data. Each reply element becomes a VEmpStatement in reply order. A single element that
        /// fails to convert, or any other failure, gives an empty collection.
        /// </summary>
        public async static Task<ObservableCollection<Models.VEmpStatement>> EmpStatement(string username, string empcode)
        {
            try
            {
                var uri = FullHost + "/api/vconnect/empstatement";
                var sendData = new Dictionary<string, object>
                {
                    { "action", "S" },
                    { "userid" , username == null ? string.Empty : username },
                    { "empcode" , empcode == null ? string.Empty : empcode },
                    { "value1" , string.Empty },
                    { "value2" , string.Empty },
                    { "value3" , string.Empty }
                };

                using (var content = new StringContent(JsonConvert.SerializeObject(sendData), Encoding.UTF8, "application/json"))
                using (var client = new HttpClient())
                {
                    HttpResponseMessage httpResponse = await client.PostAsync(uri, content);
                    if (httpResponse.IsSuccessStatusCode)
                    {
                        JArray raw = JArray.Parse(httpResponse.Content.ReadAsStringAsync().Result);

                        var returnValue = new ObservableCollection<Models.VEmpStatement>();
                        for (int i = 0; i < raw.Count; i++)
                        {
                            // Deserialized through _settings like every other model, so null
                            // fields in a statement row leave that property at its initial value.
                            Models.VEmpStatement vEmpStatementObject = JsonConvert.DeserializeObject<Models.VEmpStatement>(raw[i].ToString(), _settings);
                            returnValue.Add(vEmpStatementObject);
                        }
                        return returnValue;
                    }

                    return new ObservableCollection<Models.VEmpStatement>();
                }
            }
            catch
            {
                // Exceptions are swallowed here without any message, so a caller sees the same
                // empty collection whether the request failed or no rows were returned.
                return new ObservableCollection<Models.VEmpStatement>();
            }
        }
    }
}
