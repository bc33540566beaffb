/*
 * Checks TryAllUrls, which tries a list of addresses in turn. It calls back with the first WWW
 * that succeeds, or with all the failed WWWs if none does. Connect loads the main scene, starts a
 * TryAllUrls and waits until either callback has run, then returns both results, one of which
 * stays null.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class TryAllUrlsTests
{
    /// <summary>A loopback port where nothing listens.</summary>
    internal static string ClosedPort()
    {
        // Binding port 0 lets the system pick a free loopback port. Stopping the listener right
        // away leaves that port with nothing listening, so connections to it fail.
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        int port = ((IPEndPoint)socket.LocalEndpoint).Port;
        socket.Stop();
        return port.ToString();
    }

    private static string ClosedUrl() { return "http://127.0.0.1:" + ClosedPort() + "/check.html"; }

    private static (WWW, List<WWW>) Connect(string[] urls, WWWForm form)
    {
        UIMsgReceive root = Scenes.MainScene();
        WWW success = null;
        List<WWW> failed = null;
        new TryAllUrls(root, urls, form, www => success = www, list => failed = list).Connect();
        // The wait uses RunUntil's default limit and fails the test if neither callback has run by
        // then.
        Assert.True(Host.RunUntil(() => success != null || failed != null));
        return (success, failed);
    }

    [Fact]
    public void SkipsAClosedAddressAndSucceedsWithTheNext()
    {
        string good = ResourceServer.Address + "check.html";
        var (success, failed) = Connect(new[] { ClosedUrl(), good }, null);
        // A closed address followed by a working one reports no failure list at all.
        Assert.Null(failed);
        Assert.Equal(good, success.url);
        Assert.Equal("ok", success.text.Trim());
    }

    [Fact]
    public void PostsTheFormAndReportsEveryAddressWhenAllFail()
    {
        var form = new WWWForm();
        form.AddField("zoneId", 1);
        string[] closed = { ClosedUrl(), ClosedUrl() };
        var (success, failed) = Connect(closed, form);
        Assert.Null(success);
        // Failures come back in the order the addresses were given, each with an error set.
        Assert.Equal(closed, failed.ConvertAll(w => w.url));
        Assert.All(failed, w => Assert.NotNull(w.error));

        (success, failed) = Connect(new[] { closed[0], ResourceServer.Address + "check.html" }, form);
        // With the form attached, a working second address still succeeds, and its WWW has no
        // error.
        Assert.Null(failed);
        Assert.Null(success.error);
    }
}
