/*
 * Runs a local user service server on a free port and drives the REST client's services against
 * it. Frames are stepped so that replies reach their callbacks through a main-thread hook
 * behaviour. The single test creates a user, fails one login and passes another, and fetches the
 * user's information. It then calls an authorized endpoint with the session cookie before and
 * after the server expires its sessions, and feeds the resulting 401 to the controller, whose
 * disconnected event records the cause. Dispose stops the server before the base scene cleanup
 * runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The REST client creates a user, logs in, fetches the user and reports a disconnect when its session is refused.</summary>
public class UserWebServiceTests : TestScene, IDisposable
{
    /// <summary>
    /// The same password is given to the server and to the controller's basic-auth strategy;
    /// authorized requests depend on the two matching.
    /// </summary>
    const string ServicePassword = "<password>";

    readonly UserServiceServer server;
    readonly string url;
    readonly MainThreadHookBehaviour hook;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own port, server and hook.
    /// </summary>
    public UserWebServiceTests()
    {
        int port = FreePort();
        server = new UserServiceServer(port, "unity_admin", ServicePassword);
        url = "http://127.0.0.1:" + port;
        // Passed to every SendRequest call so that callbacks are delivered through it on the main
        // thread.
        hook = Place<MainThreadHookBehaviour>("Webservices");
    }

    class GameServiceController : AuthorizedWebServiceController
    {
        public GameServiceController(SessionAuthenticationInfo session, string url)
            : base(session, url, new BasicAccessAuthorizationStrategy("unity_admin", ServicePassword)) { }
    }

    /// <summary>Sends the request and runs frames until its callback comes on the main thread; gives the response, or the error.</summary>
    U Send<T, U>(WebService service, T request, out ErrorCallbackEventArgs<T> error, string parameters = null, Hashtable headers = null) where U : IResponse, new()
    {
        // Stays at its default when the error callback fires instead, which is why the failed
        // login returns null.
        U response = default(U);
        ErrorCallbackEventArgs<T> failure = null;
        bool done = false;
        service.SendRequest<T, U>(request, (sent, reply, text) => { response = reply; done = true; }, e => { failure = e; done = true; }, headers, parameters, hook);
        // At 10 ms of sleep per frame, the loop throws after 1001 frames, or roughly 10 seconds
        // plus frame time, without a reply.
        for (int frame = 0; !done; frame++)
        {
            if (frame > 1000) throw new TimeoutException("no reply");
            // The sleep gives the server time to answer, and the step runs a frame so the hook can
            // deliver the callback.
            Thread.Sleep(10);
            Host.Step();
        }
        error = failure;
        return response;
    }

    [Fact]
    public void ACreatedUserLogsInIsFetchedAndAnExpiredSessionDisconnects()
    {
        ErrorCallbackEventArgs<UserCreateRequest> createError;
        UserCreateResponse created = Send<UserCreateRequest, UserCreateResponse>(new UserCreateWebservice(url), new UserCreateRequest("adam", "adam@example.org", "secret"), out createError);
        Assert.Null(createError);

        ErrorCallbackEventArgs<UserLoginRequest> loginError;
        // A wrong password yields a null response and an error with status 401.
        Assert.Null(Send<UserLoginRequest, UserLoginResponse>(new UserLoginWebService(url), new UserLoginRequest("adam", "wrong"), out loginError));
        Assert.Equal(401, loginError.ErrorStatus);
        UserLoginResponse login = Send<UserLoginRequest, UserLoginResponse>(new UserLoginWebService(url), new UserLoginRequest("adam", "secret"), out loginError);
        Assert.Null(loginError);
        Assert.Equal(created.uid, login.user.uid);
        Assert.Equal("adam@example.org", login.user.mail);

        ErrorCallbackEventArgs<UserInformationRequest> informationError;
        // The parameters string is passed as a query string carrying the user's uid.
        UserInformationResponse information = Send<UserInformationRequest, UserInformationResponse>(new UserInformationWebservice(url), new UserInformationRequest(login.user.uid), out informationError, "?uid=" + login.user.uid);
        Assert.Equal("adam", information.users_name);

        GameServiceController controller = new GameServiceController(new SessionAuthenticationInfo(login.user.uid, login.sessid, login.session_name, 1, 0), url + "/");
        List<WebService.DisconnectedCause> disconnects = new List<WebService.DisconnectedCause>();
        controller.disconnectedEvent += (sender, e) => disconnects.Add(e.DisconnectCause);
        // The cookie header takes the form name=id, built from the controller's session info.
        Hashtable session = new Hashtable { { "Cookie", controller.SessionAuthenticationInfo.SessionName + "=" + controller.SessionAuthenticationInfo.SessionID } };
        AuthorizedWebService<UserOrganizationRequest, UserOrganizationResponse> organization = new AuthorizedWebService<UserOrganizationRequest, UserOrganizationResponse>(
            controller.WebserviceUrl, "userorganization", HTTPRequestMethods.GET, controller.AuthorizationStrategy, new Dictionary<string, string> { { "uid_raw", login.user.uid.ToString() } });

        ErrorCallbackEventArgs<UserOrganizationRequest> organizationError;
        Assert.Equal("adam", Send<UserOrganizationRequest, UserOrganizationResponse>(organization, new UserOrganizationRequest(login.user.uid), out organizationError, null, session).users_name);
        // After the sessions expire, the same request with the same cookie is refused with status
        // 401.
        server.ExpireSessions();
        Send<UserOrganizationRequest, UserOrganizationResponse>(organization, new UserOrganizationRequest(login.user.uid), out organizationError, null, session);
        Assert.Equal(401, organizationError.ErrorStatus);
        // The test reports the failure to the controller itself; the event list then holds exactly
        // that one cause.
        controller.OnWebServiceAuthorizationFailed(WebService.DisconnectedCause.DISCONNECT_AUTHORIZATION_EXPIRED);
        Assert.Equal(new[] { WebService.DisconnectedCause.DISCONNECT_AUTHORIZATION_EXPIRED }, disconnects);
    }

    /// <summary>
    /// Because the class lists IDisposable itself, xUnit's Dispose call maps to this method; it
    /// stops the server first and then runs the base cleanup.
    /// </summary>
    public new void Dispose()
    {
        server.Dispose();
        base.Dispose();
    }
}
