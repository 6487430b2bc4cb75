/*
 * Runs the phone app as a child dotnet process and drives it through its console, with its server
 * setting and HTTP proxy pointed at a SiteServer. Commands go to standard input. A background
 * thread copies standard output one character at a time into a shared buffer. Next polls that
 * buffer under the same lock until the unread text ends in a "> " prompt. The constructor reads
 * the first screen this way and Do reads one after each command, so Screen holds what was printed
 * since the previous prompt.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using SeldaNor.Server;

namespace SeldaNor.Tests
{
    /// <summary>
    /// README's start: the phone in a process of its own, on a site stand-in this test owns.
    /// </summary>
    sealed class PhoneProcess : IDisposable
    {
        /// <summary>
        /// Upper bound for one Next call: if no prompt arrives within 60 seconds, the test fails
        /// with a TimeoutException instead of hanging.
        /// </summary>
        static readonly TimeSpan MostWait = TimeSpan.FromSeconds(60);

        readonly Process process;
        readonly StringBuilder output = new StringBuilder();
        /// <summary>
        /// Count of buffered characters already handed out as screens; it is read and written only
        /// while the output lock is held.
        /// </summary>
        int taken;

        public PhoneProcess()
        {
            var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Phone.dll") + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // Site's initializer runs before this constructor body, so the server is already
            // started and its Url is ready here.
            start.Environment["SELDANOR_SERVER"] = Site.Url;
            // Proxied traffic is sent to the site, while NO_PROXY lets requests to the loopback
            // hosts go out directly.
            start.Environment["HTTP_PROXY"] = Site.Url;
            start.Environment["NO_PROXY"] = "127.0.0.1,localhost";
            process = Process.Start(start);
            // The error stream is read and thrown away so a full stderr pipe cannot stall the
            // child.
            process.ErrorDataReceived += (sender, e) => { };
            process.BeginErrorReadLine();
            new Thread(() =>
            {
                int c;
                // Reads single characters rather than lines because the prompt "> " has no line
                // ending, so a line reader would not return it.
                while ((c = process.StandardOutput.Read()) >= 0)
                    lock (output)
                        output.Append((char)c);
            }) { IsBackground = true }.Start();
            Screen = Next();
        }

        public SiteServer Site { get; } = SiteServer.Start();

        /// <summary>
        /// What the phone printed after the last command: what happened, then the screen.
        /// </summary>
        public string Screen { get; private set; }

        public string Do(string command)
        {
            process.StandardInput.WriteLine(command);
            return Screen = Next();
        }

        /// <summary>
        /// Taps the nth item whose line is text, or else holds it.
        /// </summary>
        public string Tap(string text, int nth = 0) => Do("tap " + Number(text, nth));

        public int Number(string text, int nth = 0) => Number(Screen, text, nth);

        /// <summary>
        /// The number of the nth item on screen whose line is text, or else holds it.
        /// </summary>
        public static int Number(string screen, string text, int nth = 0)
        {
            var items = Regex.Matches(screen, @"\[(\d+)\] ([^\n]*)").Cast<Match>().ToList();
            // Lines that equal text come first, then lines that contain it, and nth skips along
            // that list; with items "[1] <f144> | Play Now" and "[3] <f144> | Play Now", text
            // "Play Now" has no exact match, so nth 1 gives 3.
            var item = items.Where(m => m.Groups[2].Value == text).Concat(items.Where(m => m.Groups[2].Value.Contains(text))).Skip(nth).FirstOrDefault()
                ?? throw new InvalidOperationException("Nothing to tap holds '" + text + "' on:\n" + screen);
            return int.Parse(item.Groups[1].Value);
        }

        string Next()
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed < MostWait)
            {
                lock (output)
                {
                    var text = output.ToString(taken, output.Length - taken);
                    // A screen is complete when the new text is a bare prompt or ends with a
                    // prompt at the start of a line; a "> " inside a line does not count.
                    if (text == "> " || text.EndsWith("\n> "))
                    {
                        taken = output.Length;
                        return text.Substring(0, text.Length - 2);
                    }
                }
                Thread.Sleep(20);
            }
            throw new TimeoutException("The phone printed no screen; so far:\n" + output);
        }

        public void Dispose()
        {
            // Asks the app to quit, kills the whole process tree if it has not exited within 10
            // seconds, and only then stops the site.
            process.StandardInput.WriteLine("quit");
            if (!process.WaitForExit(10000))
                process.Kill(true);
            Site.Dispose();
        }
    }
}
