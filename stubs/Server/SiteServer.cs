// Stand-in for the health-news site's JSON API and for YouTube's get_video_info, which cannot be
// reached here. It answers from its own data file (site.json) on 127.0.0.1; requests for
// http://www.youtube.com/get_video_info reach it through HTTP_PROXY.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace SeldaNor.Server
{
    public sealed class SiteServer : IDisposable
    {
        /// <summary>
        /// How many articles the popular and latest lists hold.
        /// </summary>
        const int ListLength = 5;

        readonly WebApplication app;
        readonly JsonArray articles;
        readonly JsonObject videos;
        readonly string storeUid;

        public string Url { get; }
        /// <summary>
        /// The name of every task asked for, in order.
        /// </summary>
        public ConcurrentQueue<string> Tasks { get; } = new ConcurrentQueue<string>();
        public ConcurrentQueue<string> Subscribers { get; } = new ConcurrentQueue<string>();
        public ConcurrentQueue<string> DeviceTokens { get; } = new ConcurrentQueue<string>();

        /// <summary>
        /// Starts serving on url; port 0 takes a free one, which Url then names.
        /// </summary>
        public static SiteServer Start(string url = "http://127.0.0.1:0")
        {
            return new SiteServer(url);
        }

        SiteServer(string url)
        {
            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "site.json")));
            articles = data["articles"].AsArray();
            videos = data["videos"].AsObject();
            storeUid = (string)data["storeUid"];

            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            app = builder.Build();
            app.MapGet("/", (HttpRequest request) => Task(request.Query));
            app.MapGet("/get_video_info", (string video_id) => Results.Text(VideoInfo(video_id)));
            app.StartAsync().GetAwaiter().GetResult();
            Url = app.Urls.First().TrimEnd('/') + "/";
        }

        IResult Task(IQueryCollection query)
        {
            string task = query["task"];
            Tasks.Enqueue(task);
            switch (task)
            {
                case "getPopulerArticles2":
                    return List(Content().OrderByDescending(a => (int)a["hits"]).Take(ListLength));
                case "getLatestArticles2":
                    return List(Newest(Content()).Take(ListLength));
                case "getAllHealthArticles2":
                    return List(Newest(InCategory("health")));
                case "getHealthNuggetsAudioArticles2":
                    return List(Newest(InCategory("health-nuggets")));
                case "getCoastToCoastArticles2":
                    return List(Newest(InCategory("coast-to-coast")));
                case "getBrightBitesVideoArticles2":
                    return List(Newest(InCategory("bright-bites")));
                case "getSearchArticles2":
                    string text = query["search_text"].ToString();
                    return List(Newest(articles.Where(a => new[] { "title", "introtext", "fulltext" }
                        .Any(field => ((string)a[field] ?? "").Contains(text, StringComparison.OrdinalIgnoreCase)))));
                case "getArticeByID":
                    return One(articles.FirstOrDefault(a => a["id"].ToString() == query["id"]));
                case "getAboutUsArticle":
                    return One(WithAlias("about-us"));
                case "getSBNTGTJ":
                    return One(WithAlias("261-somebody-needs-to-go-to-jail"));
                case "getStoreUID":
                    return Results.Json(new { result = new { other_id_25 = storeUid } });
                case "add_subscriber":
                    Subscribers.Enqueue(query["email"]);
                    Console.WriteLine("site: stored subscriber " + query["email"]);
                    return Results.Json(new { result = "ok" });
                case "addDeviceToken":
                    DeviceTokens.Enqueue(query["apptoken"] + " " + query["device"]);
                    Console.WriteLine("site: stored device token " + query["apptoken"] + " for " + query["device"]);
                    return Results.Json(new { result = "ok" });
                default:
                    return Results.NotFound();
            }
        }

        /// <summary>
        /// The articles that lists show; the menu's pages (Contact, About Us and so on) stay out.
        /// </summary>
        IEnumerable<JsonNode> Content() => articles.Where(a => (string)a["catid"] != "menu");

        IEnumerable<JsonNode> InCategory(string category) => articles.Where(a => (string)a["catid"] == category);

        JsonNode WithAlias(string alias) => articles.FirstOrDefault(a => (string)a["alias"] == alias);

        static IEnumerable<JsonNode> Newest(IEnumerable<JsonNode> list) =>
            list.OrderByDescending(a => (string)a["created"], StringComparer.Ordinal);

        static IResult List(IEnumerable<JsonNode> list) =>
            Results.Text(new JsonObject { ["result"] = new JsonArray(list.Select(a => a.DeepClone()).ToArray()) }.ToJsonString(), "application/json");

        static IResult One(JsonNode article) => article == null ? Results.NotFound() : List(new[] { article });

        /// <summary>
        /// YouTube's reply: url_encoded_fmt_stream_map lists the streams, comma separated, each a
        /// query string of its own whose values are encoded once more.
        /// </summary>
        string VideoInfo(string videoId)
        {
            if (videoId == null || !videos.ContainsKey(videoId))
                return "status=fail&reason=" + WebUtility.UrlEncode("This video is unavailable.");
            var streams = videos[videoId].AsArray().Select(s => string.Join("&",
                new[] { "type", "quality", "url" }.Select(key => key + "=" + WebUtility.UrlEncode((string)s[key]))));
            return "status=ok&url_encoded_fmt_stream_map=" + WebUtility.UrlEncode(string.Join(",", streams));
        }

        public void WaitForShutdown() => app.WaitForShutdown();

        public void Dispose() => app.StopAsync().GetAwaiter().GetResult();
    }
}
