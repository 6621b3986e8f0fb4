/*
 * Each test drives one Android preview component end to end. The first sends raw requests,
 * carrying the emulator's Host header, to a StaticHTMLServer on a free port. The second puts a
 * ForwardingServer in front of an HttpListener backend that echoes what it received. The third
 * raises Visual Studio command events on NSubstitute substitutes and counts SaveAll. The last runs
 * OpenPageOnEmulator against an adb program from the stubs folder and reads back the arguments it
 * logged.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using EnvDTE;
using HTML11.Android;
using HTML11.DevTools;
using HTML11.WebServer;
using NSubstitute;
using Xunit;

namespace HTML11.Tests
{
    public class AndroidTests
    {
        [Fact]
        public void StaticServerServesThePageAndItsStylesheetToTheEmulator()
        {
            string directory = TestData.NewDirectory();
            // The space in the name tests that the address from ToUrl maps back to this file once
            // it arrives as a request target.
            string page = Path.Combine(directory, "my page.html");
            File.WriteAllText(page, "<link rel=\"stylesheet\" href=\"style.css\"><p>Hello</p>");
            File.WriteAllText(Path.Combine(directory, "style.css"), "p { color: red }");

            // As Controller.OnOpenOnAndroid starts the server and builds the address
            StaticHTMLServer server = new StaticHTMLServer(NetworkUtils.GetAvailablePort(49999));
            try
            {
                Uri url = new Uri(server.GetScheme() + "://localhost:" + server.GetPort() + Core.FileRequestResolver.ToUrl(page));
                // The blank line after the Host header ends the request head; LocalServer keeps
                // reading until it sees "\r\n\r\n", so without it the server would never answer.
                string host = "Host: 10.0.2.2:" + server.GetPort() + "\r\n\r\n";

                // The server closes the connection after each response and Send reads to the end,
                // so EndsWith can check the body.
                string response = TestData.Send(server.GetPort(), "GET " + url.PathAndQuery + " HTTP/1.1\r\n" + host);
                Assert.StartsWith("HTTP/1.1 200", response);
                Assert.Contains("Content-Type: text/html", response);
                Assert.EndsWith("<p>Hello</p>", response);

                // The stylesheet is resolved against the page's address into the same folder; the
                // query string is there to show that it must not stop the file from being found.
                response = TestData.Send(server.GetPort(), "GET " + new Uri(url, "style.css?v=2").PathAndQuery + " HTTP/1.1\r\n" + host);
                Assert.Contains("Content-Type: text/css", response);
                Assert.EndsWith("p { color: red }", response);

                // No such file exists, so File.Exists fails in RespondAsync and the answer is 404.
                response = TestData.Send(server.GetPort(), "GET " + new Uri(url, "missing.js").PathAndQuery + " HTTP/1.1\r\n" + host);
                Assert.StartsWith("HTTP/1.1 404", response);
            }
            finally
            {
                server.Close();
            }
        }

        [Fact]
        public async Task ForwardingServerPassesRequestsOnToTheTargetWithItsHost()
        {
            int backendPort = NetworkUtils.GetAvailablePort(41000);
            HttpListener backend = new HttpListener();
            backend.Prefixes.Add("http://localhost:" + backendPort + "/");
            backend.Start();
            // The backend answers exactly two requests, one per Send below, and its response body
            // echoes the method, raw URL, Host header and request body, separated by spaces.
            Task answering = Task.Run(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    HttpListenerContext context = backend.GetContext();
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    byte[] answer = System.Text.Encoding.UTF8.GetBytes(context.Request.HttpMethod + " " + context.Request.RawUrl + " " + context.Request.Headers["Host"] + " " + body);
                    // 201 rather than 200 shows that the backend's status, and not a default one,
                    // reaches the client.
                    context.Response.StatusCode = 201;
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            });

            ForwardingServer server = new ForwardingServer(NetworkUtils.GetAvailablePort(49988));
            try
            {
                // The forwarding target has the path /Home, yet the asserts expect each request's
                // own path and query to reach the backend as they were sent.
                server.SetForwarding(Core.RequestUtils.CreateForwardParameters("http://localhost:" + backendPort + "/Home"));
                string host = "Host: 10.0.2.2:" + server.GetPort() + "\r\n";

                string response = TestData.Send(server.GetPort(), "GET /items?id=7 HTTP/1.1\r\n" + host + "\r\n");
                Assert.StartsWith("HTTP/1.1 201", response);
                Assert.EndsWith("GET /items?id=7 localhost:" + backendPort + " ", response);

                // Content-Length 6 matches the six bytes of "name=x", so LocalServer reads exactly
                // that body after the head.
                response = TestData.Send(server.GetPort(), "POST /items HTTP/1.1\r\n" + host + "Content-Type: text/plain\r\nContent-Length: 6\r\n\r\nname=x");
                Assert.EndsWith("POST /items localhost:" + backendPort + " name=x", response);
                // Waiting lets both backend answers finish, and any exception thrown there fails
                // the test.
                await answering;
            }
            finally
            {
                server.Close();
                backend.Close();
            }
        }

        [Fact]
        public void CommandEventsListenerRaisesSaveAllAfterFileSaveAllOnly()
        {
            // Visual Studio's objects, reached through the package's own EnvDTE80 types (see NOTES)
            var assembly = typeof(CommandEventsListener).Assembly;
            // The DTE2 and Commands2 interfaces are looked up by name in the assembly that holds
            // CommandEventsListener, and substitutes are made from those types.
            Type dteType = assembly.GetType("EnvDTE80.DTE2");
            Type commandsType = assembly.GetType("EnvDTE80.Commands2");
            object dte = Substitute.For(new[] { dteType }, new object[0]);
            object commands = Substitute.For(new[] { commandsType }, new object[0]);
            Command saveAllCommand = Substitute.For<Command>();
            saveAllCommand.Guid.Returns("{5EFC7975-14BC-11CF-9B2B-00AA00573819}");
            saveAllCommand.ID.Returns(224);
            // These members are reached by reflection, so the substitute's Returns is set on the
            // value of that reflected call.
            commandsType.GetMethod("Item").Invoke(commands, new object[] { "File.SaveAll", -1 }).Returns(saveAllCommand);
            dteType.GetProperty("Commands").GetValue(dte).Returns(commands);
            Events events = Substitute.For<Events>();
            CommandEvents commandEvents = Substitute.For<CommandEvents>();
            // Every get_CommandEvents call returns this one substitute, whatever GUID and ID the
            // listener passes, so events raised on it reach the listener.
            events.get_CommandEvents(Arg.Any<string>(), Arg.Any<int>()).Returns(commandEvents);
            dteType.GetProperty("Events").GetValue(dte).Returns(events);

            var listener = (CommandEventsListener)Activator.CreateInstance(typeof(CommandEventsListener), dte);
            int saves = 0;
            listener.SaveAll += () => saves++;

            // Same GUID but ID 331 instead of the command's 224, so SaveAll must not be raised;
            // the next event matches both and must raise it exactly once.
            commandEvents.AfterExecute += Raise.Event<_dispCommandEvents_AfterExecuteEventHandler>("{5EFC7975-14BC-11CF-9B2B-00AA00573819}", 331, null, null);
            Assert.Equal(0, saves);
            commandEvents.AfterExecute += Raise.Event<_dispCommandEvents_AfterExecuteEventHandler>("{5EFC7975-14BC-11CF-9B2B-00AA00573819}", 224, null, null);
            Assert.Equal(1, saves);
        }
    }

    [Collection("LocalData")]
    public class AdbTests
    {
        [Fact]
        public void OpenPageOnEmulatorStartsTheBrowserOnTheHostsAddress()
        {
            // Where ADB.cs finds adb under Mono: LocalApplicationData\Android\Sdk\platform-tools\adb.exe
            string tools = Path.Combine(TestData.NewLocalData(), "Android", "Sdk", "platform-tools");
            // The stub adb is copied to where ADB looks for it under the fresh local data folder;
            // chmod makes it executable.
            Directory.CreateDirectory(tools);
            File.Copy(TestData.Stub("adb"), Path.Combine(tools, "adb.exe"));
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(tools, "adb.exe")).WaitForExit();

            new ADB().OpenPageOnEmulator("http://localhost:49999/tmp/my%20page.html");

            string log = Path.Combine(tools, "adb.log");
            // The stub writes its arguments to adb.log beside itself, and it may run after
            // OpenPageOnEmulator returns, so the test polls for the file.
            Assert.True(TestData.WaitFor(() => File.Exists(log)));
            Assert.Equal("shell am start -a android.intent.action.VIEW -d 'http://10.0.2.2:49999/tmp/my%20page.html'\n", File.ReadAllText(log));
        }
    }
}
