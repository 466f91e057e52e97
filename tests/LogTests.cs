using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using MiroRix.Utils;
using UnityEngine;
using Xunit;

public class LogTests {
    readonly LogReporter reporter;

    /// <summary>
    /// Init methods run only once, however many tests construct this class. UnInitGame and a
    /// negative gap keep one test's posting count and time gap from carrying into the next.
    /// </summary>
    public LogTests() {
        Host.RunInitMethods();
        reporter = LogReporter.Instance;
        reporter.UnInitGame();
        reporter.minSecondsGap = -1f;
    }

    // The Slack stand-in, listening where SlackPoster posts.
    static HttpListener StartSlack() {
        // Port 0 lets the system pick a free port, and the probe is stopped so the listener can
        // take that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        SlackPoster.Instance.slackURL = "http://127.0.0.1:" + port + "/";
        return SlackWebhook.Listen(port);
    }

    static SlackWebhook.Payload NextPost(HttpListener slack) {
        // Receive blocks on GetContext, so it runs on a task, and the wait gives up after ten
        // seconds.
        Task<SlackWebhook.Payload> received = Task.Run(() => SlackWebhook.Receive(slack));
        Assert.True(received.Wait(TimeSpan.FromSeconds(10)), "nothing was posted");
        return received.Result;
    }

    string ReadLog() {
        // FileShare.ReadWrite lets the file be read while a writer still has it open.
        using (StreamReader reader = new StreamReader(new FileStream(reporter.GetLogFilePath(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) {
            return reader.ReadToEnd();
        }
    }

    [Fact]
    public void ErrorsAreWrittenAndPostedWarningsOnlyWritten() {
        using (HttpListener slack = StartSlack()) {
            // Warnings are only written to the file, so the first post received must be the error.
            Debug.LogWarning("fuel low");
            reporter.ManualLog("logged by hand", "", LogType.Warning);
            Debug.LogError("pump broke");

            SlackWebhook.Payload payload = NextPost(slack);
            Assert.Equal("", payload.channel);
            Assert.Equal("User", payload.username);
            Assert.StartsWith("*pump broke*\n", payload.text);
            Assert.Contains("LogTests.ErrorsAreWrittenAndPostedWarningsOnlyWritten", payload.text);
            string log = ReadLog();
            // Each log line starts with a bracketed stamp of digit groups, followed by the message
            // and a newline.
            Assert.Matches(@"\[\d+-\d\d-\d\d-\d{3}\] fuel low\n", log);
            Assert.Contains("] logged by hand\n", log);
            Assert.Matches(@"\] pump broke\n.*LogTests\.ErrorsAreWrittenAndPostedWarningsOnlyWritten", log);
        }
    }

    [Fact]
    public void PostsKeepTheirGapLimitChannelAndBuildSwitch() {
        using (HttpListener slack = StartSlack()) {
            reporter.slackChannel = "#errors";
            Debug.LogError("error 1");
            Assert.Equal("#errors", NextPost(slack).channel);
            // With a 60-second gap, the error that follows error 1 is only written to the file.
            // The gap is then lowered again.
            reporter.minSecondsGap = 60f;
            Debug.LogError("inside gap");
            reporter.minSecondsGap = -1f;
            reporter.isDevelopmentBuildEnabled = false;
            Debug.LogError("switched off");
            reporter.isDevelopmentBuildEnabled = true;
            // Errors 2 to 10 are each posted, making ten posts in all. The eleventh is not posted,
            // since the next post received is the one made after UnInitGame.
            for (int i = 2; i <= 10; i++) {
                Debug.LogError("error " + i);
                Assert.StartsWith("*error " + i + "*", NextPost(slack).text);
            }
            Debug.LogError("eleventh");
            reporter.UnInitGame();
            Debug.LogError("after UnInitGame");
            reporter.slackChannel = "";

            Assert.StartsWith("*after UnInitGame*", NextPost(slack).text);
            Assert.Contains("] inside gap\n", ReadLog());
            Assert.Contains("] eleventh\n", ReadLog());
        }
    }

    [Fact]
    public void PosterNamesTheUserAndSendsNothingWhenInactive() {
        using (HttpListener slack = StartSlack()) {
            SlackPoster poster = SlackPoster.Instance;
            // While the poster is inactive nothing is sent, so the first post received is the one
            // made after reactivation.
            poster.isActive = false;
            poster.PostToSlack("while inactive");
            poster.isActive = true;
            poster.SetGetUserInfo(() => "Mayor");
            poster.PostToSlack("#general", "hello");
            // The poster is a shared instance, so the user callback is cleared for the other
            // tests.
            poster.SetGetUserInfo(null);

            SlackWebhook.Payload payload = NextPost(slack);
            Assert.Equal("#general", payload.channel);
            Assert.Equal("Mayor", payload.username);
            Assert.Equal("hello", payload.text);
        }
    }
}
