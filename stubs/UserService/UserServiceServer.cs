// Stand-in for the game's user web service (a sign-in service, not rebuilt): a small HTTP server on this machine, on the
// port it is given, that answers the endpoints the web-service classes call. Users it creates are kept in memory; it
// refuses a wrong password, a wrong service login and an expired session. Tests start and stop it themselves.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    public class UserServiceServer : LocalHttpServer
    {
        const string SessionName = "SESS";

        readonly string serviceAuthorization;
        readonly List<JObject> users = new List<JObject>();
        readonly Dictionary<string, int> sessions = new Dictionary<string, int>();

        /// <summary>Listens on 127.0.0.1 at the port; the web-service classes sign in to the service itself with the given user and password.</summary>
        public UserServiceServer(int port, string serviceUser, string servicePassword) : base(port)
        {
            serviceAuthorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(serviceUser + ":" + servicePassword));
        }

        /// <summary>The sessions' time runs out: a request that names one of them is refused.</summary>
        public void ExpireSessions()
        {
            lock (users) sessions.Clear();
        }

        protected override void Answer(HttpListenerContext context)
        {
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            int status;
            string reply;
            lock (users) status = Answer(context.Request, body, out reply);
            context.Response.StatusCode = status;
            context.Response.StatusDescription = status == 200 ? "OK" : reply;
            context.Response.ContentType = "application/json";
            byte[] bytes = Encoding.UTF8.GetBytes(status == 200 ? reply : JsonConvert.SerializeObject(new[] { reply }));
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        int Answer(HttpListenerRequest request, string body, out string reply)
        {
            string[] path = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            JObject fields = (string.IsNullOrEmpty(body) ? null : JToken.Parse(body)) as JObject ?? new JObject();
            foreach (string key in request.QueryString.AllKeys) fields[key] = request.QueryString[key];
            string method = request.HttpMethod;

            if (path.Length == 3 && path[0] == "unity_unauthorized" && path[2] == "login" && method == "POST")
            {
                JObject user = FindUser("name", (string)fields["username"]);
                if (user == null || (string)user["pass"] != (string)fields["password"]) return Refuse(401, "Wrong username or password.", out reply);
                string sessid = Guid.NewGuid().ToString("N");
                sessions[sessid] = (int)user["uid"];
                reply = new JObject { ["sessid"] = sessid, ["session_name"] = SessionName, ["user"] = Public(user) }.ToString();
                return 200;
            }
            if (path.Length == 4 && path[0] == "unity_unauthorized" && path[3] == "passwordreset" && method == "POST")
            {
                if (FindUser("name", path[2]) == null) return Refuse(404, "There is no user " + path[2] + ".", out reply);
                reply = "[true]";
                return 200;
            }
            if (path.Length < 2 || path[0] != "unity_authorized") return Refuse(404, "Not found", out reply);
            if (request.Headers["Authorization"] != serviceAuthorization) return Refuse(401, "Access denied: wrong service login.", out reply);
            Cookie cookie = request.Cookies[SessionName];
            if (cookie != null && !sessions.ContainsKey(cookie.Value)) return Refuse(401, "Session expired.", out reply);

            if (path.Length == 2 && path[1] == "user" && method == "POST")
            {
                if (FindUser("name", (string)fields["name"]) != null) return Refuse(406, "The name " + fields["name"] + " is already taken.", out reply);
                fields["uid"] = users.Count + 1;
                users.Add(fields);
                reply = new JObject { ["uid"] = fields["uid"], ["uri"] = request.Url.GetLeftPart(UriPartial.Path) + "/" + fields["uid"] }.ToString();
                return 200;
            }
            JObject named = FindUser("uid", path.Length == 3 ? path[2] : (string)(fields["uid"] ?? fields["uid_raw"]));
            if (named == null) return Refuse(404, "There is no such user.", out reply);
            if (path.Length == 3 && path[1] == "user" && method == "PUT")
            {
                fields.Remove("uid");
                named.Merge(fields);
                reply = Public(named).ToString();
                return 200;
            }
            if (path.Length == 2 && path[1] == "userinformation" && method == "GET")
            {
                JObject information = Public(named);
                information["users_name"] = named["name"];
                reply = information.ToString();
                return 200;
            }
            if (path.Length == 2 && path[1] == "userorganization" && method == "GET")
            {
                reply = new JObject { ["users_name"] = named["name"], ["uid"] = named["uid"].ToString(), ["Organization"] = named["Organization"] }.ToString();
                return 200;
            }
            return Refuse(404, "Not found", out reply);
        }

        JObject FindUser(string field, string value)
        {
            return users.FirstOrDefault(user => value != null && (string)user[field] == value);
        }

        static JObject Public(JObject user)
        {
            JObject copy = (JObject)user.DeepClone();
            copy.Remove("pass");
            return copy;
        }

        static int Refuse(int status, string message, out string reply)
        {
            reply = message;
            return status;
        }
    }
}
