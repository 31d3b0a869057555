/*
 * Sends mail through the mail helper, first to a local SMTP server and then to a port where no
 * server listens. The first test starts a Python SMTP server that stores each message as a file in
 * a maildir. It waits until the server accepts connections, sends one message with an attachment
 * and inspects the stored text. The second test lets the send fail and checks the message box and
 * errors.log.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LibSelleren;
using Xunit;

public class ZMailTests
{
    static int FreePort()
    {
        // Port 0 lets the system pick a free port. The listener stops at once, so the server or
        // the failing send can use that port.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    static ZMail Mail(int port)
    {
        return new ZMail
        {
            AddressTo = "reader@inbox.example",
            AddressFrom = "writer@mail.example",
            Subject = "Weekly proofs",
            Body = "<b>All proofs hold.</b>",
            IsBodyHtml = true,
            Priority = MailPriority.High,
            EnableSSL = false,
            SMTP_Host = "127.0.0.1",
            SMTP_Port = port
        };
    }

    [Fact]
    public void SendDeliversTheMessageToTheServer()
    {
        using (TempFolder temp = new TempFolder())
        {
            int port = FreePort();
            string maildir = temp.File("maildir");
            Process server = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                "-m aiosmtpd -n -l 127.0.0.1:" + port + " -c aiosmtpd.handlers.Mailbox " + maildir) { UseShellExecute = false });
            try
            {
                // Up to 100 attempts, 100 ms apart, give the server about 10 seconds to start
                // listening. A refused connection throws SocketException, and the loop tries
                // again.
                for (int i = 0; i < 100; i++)
                {
                    try { new TcpClient("127.0.0.1", port).Close(); break; }
                    catch (SocketException) { Thread.Sleep(100); }
                }
                File.WriteAllText(temp.File("report.txt"), "attached lines");
                ZMail mail = Mail(port);
                mail.Attachment = new Attachment(temp.File("report.txt"));
                mail.Send();
                // Disposing the attachment releases report.txt before the temporary folder is
                // deleted.
                mail.Attachment.Dispose();

                // The Mailbox handler stores each received message as one file under the maildir's
                // new folder.
                string[] delivered = Directory.GetFiles(Path.Combine(maildir, "new"));
                Assert.Single(delivered);
                string message = File.ReadAllText(delivered[0]);
                Assert.Contains("To: reader@inbox.example", message);
                Assert.Contains("From: writer@mail.example", message);
                Assert.Contains("Subject: Weekly proofs", message);
                // High priority is expected to appear in the headers as urgent.
                Assert.Contains("Priority: urgent", message);
                Assert.Contains("text/html", message);
                Assert.Contains("report.txt", message);
                // The attachment's content is expected in the message in base64.
                Assert.Contains(Convert.ToBase64String(Encoding.ASCII.GetBytes("attached lines")), message);
            }
            finally
            {
                // Killing the server in finally stops it even when an assertion fails. Waiting for
                // exit makes sure it has ended before the folder is removed.
                server.Kill();
                server.WaitForExit();
            }
        }
    }

    [Fact]
    public void SendWithoutAServerShowsAndLogsTheError()
    {
        using (TempFolder temp = new TempFolder())
        {
            string shown = null;
            // The failed send shows a modal message box, so the driver is started first to read
            // the box's text and close it.
            UiDriver.Drive(f => { shown = UiDriver.MessageText(f); UiDriver.Click(f, "OK"); });
            Mail(FreePort()).Send();
            string log = File.ReadAllText(temp.File("errors.log"));
            Assert.StartsWith("An error occured.", shown);
            // The box's last line is expected to appear in the log as well.
            Assert.Contains(shown.Split('\n').Last(), log);
            Assert.Contains("SmtpClient.Send", log);
        }
    }
}
