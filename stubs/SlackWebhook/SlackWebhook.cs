// Stands in for Slack's incoming webhook, an outside server: listens on 127.0.0.1 at the port it is given
// and prints the channel, username and text of the "payload" form field of each post it receives.
using System;
using System.IO;
using System.Net;
using System.Text.Json;
using System.Web;

public static class SlackWebhook {
    public class Payload {
        public string channel;
        public string username;
        public string text;
    }

    public static void Main(string[] args) {
        HttpListener listener = Listen(int.Parse(args[0]));
        Console.WriteLine("Slack webhook stand-in listening on " + string.Join(", ", listener.Prefixes));
        while (true) {
            Payload payload = Receive(listener);
            Console.WriteLine("channel: " + payload.channel + ", username: " + payload.username + "\n" + payload.text);
        }
    }

    public static HttpListener Listen(int port) {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        return listener;
    }

    // Waits for the next post, answers it and returns its payload.
    public static Payload Receive(HttpListener listener) {
        HttpListenerContext context = listener.GetContext();
        string body = new StreamReader(context.Request.InputStream).ReadToEnd();
        context.Response.Close();
        string payload = HttpUtility.ParseQueryString(body)["payload"];
        return JsonSerializer.Deserialize<Payload>(payload, new JsonSerializerOptions { IncludeFields = true });
    }
}
