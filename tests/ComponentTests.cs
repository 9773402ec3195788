/*
 * Drives single components outside the main scene: each test builds its own objects, advances the
 * stub engine with Engine.Frame, and destroys what it made at the end. The HTTP tests pair a
 * component with an HttpListener on a loopback port picked by FreePort, answered from a background
 * task, while FramesUntil keeps frames running until that task's reply arrives. Where a test
 * checks logged errors, it redirects Console output, which the stub's Debug writes to.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	/// <summary>
	/// Runs at most 200 frames, sleeping 10 ms before each one so background HTTP work can
	/// progress, and stops early once p_done is true. It never fails by itself; callers assert
	/// afterwards, and a p_done that stays false simply costs all 200 rounds.
	/// </summary>
	static void FramesUntil(Func<bool> p_done)
	{
		for (int i = 0; i < 200 && !p_done(); i++)
		{
			Thread.Sleep(10);
			Engine.Frame();
		}
	}

	/// <summary>
	/// Binding to port 0 lets the OS pick an unused port; the listener is stopped at once, so the
	/// number is free for HttpListener or, left unbound, gives a refused connection.
	/// </summary>
	static int FreePort()
	{
		TcpListener p_probe = new TcpListener(IPAddress.Loopback, 0);
		p_probe.Start();
		int p_port = ((IPEndPoint)p_probe.LocalEndpoint).Port;
		p_probe.Stop();
		return p_port;
	}

	/// <summary>
	/// HttpListener prefixes must end in '/', so the returned URL has one and callers append a path
	/// to it.
	/// </summary>
	static HttpListener Listen(out string p_url)
	{
		p_url = "http://127.0.0.1:" + FreePort() + "/";
		HttpListener p_listener = new HttpListener();
		p_listener.Prefixes.Add(p_url);
		p_listener.Start();
		return p_listener;
	}

	[Fact]
	public void ClientAsyncHttpPostsJsonAndCallsBackInAnUpdate()
	{
		string p_url;
		using HttpListener p_listener = Listen(out p_url);
		string p_received = null;
		// Serves exactly one request in the background, storing its body and answering with a
		// small JSON text.
		Task.Run(() =>
		{
			HttpListenerContext p_context = p_listener.GetContext();
			p_received = new StreamReader(p_context.Request.InputStream).ReadToEnd();
			byte[] p_body = Encoding.UTF8.GetBytes("{\"ok\":1}");
			p_context.Response.OutputStream.Write(p_body, 0, p_body.Length);
			p_context.Response.Close();
		});
		string p_answer = null;
		ClientAsyncHttp p_http = ClientAsyncHttp.Create(p_url + "api", "{\"a\":2}", p => p_answer = p, 5f);
		p_http.Request();
		// p_answer is written by the component's callback, so this waits for the reply to come
		// back during a frame rather than on the HTTP thread.
		FramesUntil(() => p_answer != null);
		Assert.Equal("{\"ok\":1}", p_answer);
		Assert.Equal("{\"a\":2}", p_received);
		UnityEngine.Object.Destroy(p_http.gameObject);
	}

	[Fact]
	public void ClientAsyncHttpTimesOutOnce()
	{
		string p_url;
		using HttpListener p_listener = Listen(out p_url);
		int p_timeOuts = 0;
		int p_failures = 0;
		// The listener is started, but nothing ever calls GetContext, so the request never gets an
		// answer and only the 0.2 s timeout can end it.
		ClientAsyncHttp p_http = ClientAsyncHttp.Create(p_url, "{}", p => { }, 0.2f);
		p_http.OnRequestTimeOut = () => p_timeOuts++;
		p_http.OnConnectFailed = () => p_failures++;
		p_http.Request();
		// Runs all 200 frames on purpose, well past 0.2 s, so the assertions below prove the
		// timeout fires just once and is not reported as a connect failure.
		FramesUntil(() => false);
		Assert.Equal(1, p_timeOuts);
		Assert.Equal(0, p_failures);
		UnityEngine.Object.Destroy(p_http.gameObject);
	}

	[Fact]
	public void ClientAsyncHttpCallsConnectFailedOnceWhenRefusedOrAnsweredWithAnError()
	{
		string p_url;
		using HttpListener p_listener = Listen(out p_url);
		Task.Run(() =>
		{
			HttpListenerContext p_context = p_listener.GetContext();
			p_context.Response.StatusCode = 500;
			p_context.Response.Close();
		});
		// The first target is a port with no listener, so the connection is refused; the second
		// reaches the listener task above, which answers its single request with status 500.
		foreach (string p_target in new[] { "http://127.0.0.1:" + FreePort() + "/x", p_url })
		{
			int p_failures = 0;
			ClientAsyncHttp p_http = ClientAsyncHttp.Create(p_target, "{}", p => { }, 5f);
			p_http.OnConnectFailed = () => p_failures++;
			p_http.Request();
			FramesUntil(() => p_failures > 0);
			// One extra frame after the first failure checks that the failure is not reported a
			// second time.
			Engine.Frame();
			Assert.Equal(1, p_failures);
			UnityEngine.Object.Destroy(p_http.gameObject);
		}
	}

	[Fact]
	public void NumberObjectShowsDigitsRightToLeftAndTweens()
	{
		GameObject p_object = new GameObject("Number");
		// The object stays inactive until the TweenScale and the four Image children Number0 to
		// Number3 are attached.
		p_object.SetActive(false);
		NumberObjectScript p_number = p_object.AddComponent<NumberObjectScript>();
		p_object.AddComponent<TweenScale>().duration = 0.1f;
		for (int i = 0; i < 4; i++)
			new GameObject("Number" + i, typeof(UnityEngine.UI.Image)).transform.parent = p_object.transform;
		p_object.SetActive(true);
		p_number.StartNumber(12);
		// A first number of 12 shows its lowest digit at once, without starting the animation.
		Assert.False(p_number.m_isInAni);
		Assert.True(p_object.transform.GetChild(0).gameObject.activeSelf);
		Engine.Frame();
		p_number.StartNumber(305);
		Assert.True(p_number.m_isInAni);
		string[] p_sprites = new string[4];
		for (int i = 0; i < 4; i++)
			p_sprites[i] = p_object.transform.GetChild(i).gameObject.activeSelf ? p_object.transform.GetChild(i).GetComponent<UnityEngine.UI.Image>().overrideSprite.name : null;
		// For 305, the digits fill the children from the right: child 0 shows 5, child 1 shows 0,
		// child 2 shows 3, and child 3 stays hidden.
		Assert.Equal(new[] { "5", "0", "3", null }, p_sprites);
		// At the stub's fixed deltaTime of 0.02 s, six frames add up to 0.12 s, longer than the
		// 0.1 s tween duration set above.
		for (int i = 0; i < 6; i++)
			Engine.Frame();
		Assert.False(p_number.m_isInAni);
		UnityEngine.Object.Destroy(p_object);
	}

	[Fact]
	public void HttpToolHandsOnTheBodyAndLogsAnError()
	{
		HttpTool p_tool = new GameObject("Http", typeof(HttpTool)).GetComponent<HttpTool>();
		string p_body = null;
		p_tool.Get(GameScene.Server.Url + "/zjtlOperate/insertex?role_id=httpTool&circle=4&ip=1", p => p_body = p);
		// Get hands on the body before it returns: the server answers a score of 4 with the JSON
		// string "4".
		Assert.Equal("\"4\"", p_body);
		StringWriter p_log = new StringWriter();
		TextWriter p_out = Console.Out;
		// Console is redirected because the stub Debug writes its log there, so the error lines
		// can be counted.
		Console.SetOut(p_log);
		// Both callbacks would clear p_body, so p_body still holding "4" afterwards shows that
		// neither an unknown path nor a closed port calls back.
		p_tool.Get(GameScene.Server.Url + "/unknown", p => p_body = null);
		p_tool.Get("http://127.0.0.1:" + FreePort() + "/", p => p_body = null);
		Console.SetOut(p_out);
		Assert.Equal("\"4\"", p_body);
		// Splitting on the marker gives one more part than there are matches, so two logged errors
		// give three parts.
		Assert.Equal(2, p_log.ToString().Split("error is :").Length - 1);
		UnityEngine.Object.Destroy(p_tool.gameObject);
	}

	[Fact]
	public void UIButtonActivateSetsItsTargetOnClick()
	{
		GameObject p_target = new GameObject("Target");
		p_target.SetActive(false);
		GameObject p_button = new GameObject("Button", typeof(UIButtonActivate));
		// A click with no target yet must pass without effect and without throwing.
		p_button.SendMessage("OnClick");
		p_button.GetComponent<UIButtonActivate>().target = p_target;
		p_button.SendMessage("OnClick");
		Assert.True(p_target.activeSelf);
		// With state false, the next click deactivates the target instead of activating it.
		p_button.GetComponent<UIButtonActivate>().state = false;
		p_button.SendMessage("OnClick");
		Assert.False(p_target.activeSelf);
		UnityEngine.Object.Destroy(p_button);
		UnityEngine.Object.Destroy(p_target);
	}

	[Fact]
	public void LanguageSelectionListsTheLanguagesAndSetsTheChosenOne()
	{
		GameObject p_object = new GameObject("Languages", typeof(LanguageSelection));
		// The popup list is obtained from the object without adding it here, since only
		// LanguageSelection was added.
		UIPopupList p_list = p_object.GetComponent<UIPopupList>();
		Assert.Equal(new[] { "Chinese", "English", "Russian", "French", "Portuguese", "Spanish" }, p_list.items);
		Assert.Equal(Localization.language, p_list.value);
		// The value is changed only after one frame has run on the new component.
		Engine.Frame();
		p_list.value = "French";
		Assert.Equal("French", Localization.language);
		UnityEngine.Object.Destroy(p_object);
	}

	[Fact]
	public void UIViewportFollowsItsMarkers()
	{
		GameObject p_source = new GameObject("Source", typeof(Camera));
		GameObject p_topLeft = new GameObject("TopLeft");
		p_topLeft.transform.position = new Vector3(-2.5f, 2.5f, 0);
		GameObject p_bottomRight = new GameObject("BottomRight");
		p_bottomRight.transform.position = new Vector3(2.5f, -2.5f, 0);
		UIViewport p_viewport = new GameObject("Viewport", typeof(UIViewport)).GetComponent<UIViewport>();
		p_viewport.sourceCamera = p_source.GetComponent<Camera>();
		p_viewport.topLeft = p_topLeft.transform;
		p_viewport.bottomRight = p_bottomRight.transform;
		Camera p_camera = p_viewport.GetComponent<Camera>();
		// The camera starts disabled, so a true value below shows the viewport switched it on
		// while both markers are active.
		p_camera.enabled = false;
		Engine.Frame();
		// On the stub's 720 by 1280 screen, this rect spans pixels 40 to 680 across and 320 to 960
		// up.
		Assert.Equal(new Rect(40f / 720, 0.25f, 640f / 720, 0.5f), p_camera.rect);
		Assert.Equal(0.5f, p_camera.orthographicSize);
		Assert.True(p_camera.enabled);
		// With one marker inactive, the next frame must turn the viewport camera off.
		p_topLeft.SetActive(false);
		Engine.Frame();
		Assert.False(p_camera.enabled);
		foreach (GameObject p_object in new[] { p_source, p_topLeft, p_bottomRight, p_viewport.gameObject })
			UnityEngine.Object.Destroy(p_object);
	}
}
