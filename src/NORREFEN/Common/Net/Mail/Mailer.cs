namespace NORREFEN.Common.Net.Mail
{
    #region Using Directives

    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics;
    using System.Net.Mail;
    using System.Threading;
    using NORREFEN.Common.Assistant;
    using NORREFEN.Common.Collections.Concurrent;
    using NORREFEN.Common.Threading;
    using NORREFEN.Common.Runtime;
    using NORREFEN.Common.Security;
    using JetBrains.Annotations;

    #endregion
    /// <summary>
    /// Mailing class - creates own thread to send mail in background
    /// </summary>
    public sealed class Mailer : IDisposable
    {
        /// <summary>
        /// Mail configuration
        /// </summary>
        public MailerConfiguration Configuration
        { get; }
        /// <summary>
        /// The queue capacity
        /// </summary>
        public int QueueCapacity
        { get; }
        /// <summary>
        /// Messages are stored as subject/body pairs; the worker peeks the head and removes it only
        /// after a successful send, so a failing message stays first and is retried.
        /// </summary>
        ConcurrentQueue<Tuple<string, string>> messageQueue =
            new ConcurrentQueue<Tuple<string, string>>();

        SmtpClient smtpClient;
        Thread thread;
        bool shouldBeRun;

        /// <summary>
        /// Counts 10 ms sleep ticks, not milliseconds; the constructor converts the given
        /// milliseconds into ticks.
        /// </summary>
        int stopTimeErrorCase;
        /// <summary>
        /// An empty recipient list only logs a warning; a null configuration, empty sender address
        /// or empty host rejects it.
        /// </summary>
        bool IsConfigurationCorrect(MailerConfiguration configuration)
        {
            if (configuration == null)
            {
                Trace.TraceError("Wrong mailer configuration !!");
                return false;
            }
            if (configuration.AddressesToMail.Count == 0)
            {
                Trace.TraceWarning("Mailer warning !!! setting has empty To Recipients list");
            }
            if (string.IsNullOrEmpty(configuration.AddressFromMail))
            {
                Trace.TraceError("Wrong mailer configuration ! Configuration.AddressFrom can't be null or non-empty string");
                return false;
            }
            if (string.IsNullOrEmpty(configuration.SmtpHost))
            {
                Trace.TraceError("Wrong mailer configuration ! Configuration.SmtpHost can't be null or non-empty string");
                return false;
            }
            return true;
        }

        ///<summary>creates a new mailer that can send email asynchronously by worker thread.It uses settings
        /// from configuration, use queueCapacity to specify how many email could be in queue to send at a given
        /// time, and use stopTimeErrorCase in order to specify how many miliseconds in case of error the mailer
        /// should stop worker thread ( default has value of 300000 )</summary>
        public Mailer(MailerConfiguration configuration, int queueCapacity = 100,
            int stopTimeErrorCase = 300000 /*5 min*/)
        {
            // On a rejected configuration the constructor returns early, leaving no SMTP client
            // and no worker thread, so Send returns false from then on.
            if (!IsConfigurationCorrect(configuration))
                return;
            this.Configuration = configuration;
            this.QueueCapacity = queueCapacity;
            // Divided by 10 because the worker sleeps 10 ms per tick, so 300000 ms becomes 30000
            // ticks, about five minutes; a negative value falls back to 30000 ticks, also about
            // five minutes.
            this.stopTimeErrorCase = stopTimeErrorCase < 0 ? 30000 : stopTimeErrorCase / 10;

            // The client must exist before the thread starts, because the worker uses it without a
            // null check.
            InitSmtpClient();
            CreateBackgroundThread();

        }
        /// <summary>
        /// Sends the error message, with stack trace
        /// </summary>
        /// <param name="subject">Subject</param>
        /// <param name="message">User message related with error</param>
        /// <param name="ex">Thrown exception</param>
        /// <param name="skipFrames">How many stack frames to skip. Zero is current method</param>
        /// <returns></returns>
        public bool SendError(string subject, string message, [CanBeNull] Exception ex, int skipFrames)
        {
            var body = RuntimeEnvironment.CreateErrorReport (message, ex, skipFrames);
            return Send(subject, body);
        }
        /// <summary>Try to enqueue mail message to worker thread, if successful it
        /// will be send when worker thread start to executing else message
        /// will not be enqueue. When the queue capacity is exceeded the oldest
        /// message is dropped</summary>
        public bool Send(string subject, string body)
        {
            if (string.IsNullOrEmpty(subject))
            {
                Trace.TraceError("Mail was not send, subject can't be null or empty !");
                return false;
            }
            if (string.IsNullOrEmpty(body))
            {
                Trace.TraceError("Mail was not send, body message can't be null or empty !");
                return false;
            }
            if (smtpClient == null)
            {
                Trace.TraceError("Mail was not send, there is no Smtp connection To Server !");
                return false;
            }
            messageQueue.Enqueue(new Tuple<string, string>(subject, body));
            // Enqueue first and trim afterwards, so the queue can briefly hold one item over
            // capacity; the trim removes the oldest entry, which may be the one the worker is
            // currently sending.
            if (messageQueue.Count > QueueCapacity)
            {
                messageQueue.Dequeue();
            }
            return true;
        }

        void InitSmtpClient()
        {
            try
            {
                smtpClient = new SmtpClient(Configuration.SmtpHost, Configuration.SmtpPort);
                // Credentials are set only when both user name and password are present; otherwise
                // the client keeps its default credentials.
                if (string.IsNullOrEmpty(Configuration.SmtpUserName) == false &&
                    Configuration.SmtpPassword != null)
                {

                    smtpClient.Credentials = new System.Net.NetworkCredential(Configuration.SmtpUserName, Configuration.SmtpPassword);

                }
                smtpClient.EnableSsl = Configuration.EnableSsl;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Error on creating smtp client " + Environment.NewLine + ex.ToString());
                // A null client makes every later Send call return false instead of queuing.
                smtpClient = null;
            }
        }

        void CreateBackgroundThread()
        {
            shouldBeRun = true;
            thread = new Thread(DoThreadMethod);
            thread.Name = "Mailer";
            // Below normal priority keeps mail sending from competing with the caller's own work.
            thread.Priority = ThreadPriority.BelowNormal;
            thread.Start();
        }
        /// <summary>
        ///  Create mail message according to mailer config
        /// </summary>
        /// <param name="subject">text to be in subject</param>
        /// <param name="bodyMessage">body text</param>
        /// <returns></returns>
        System.Net.Mail.MailMessage CreateMessage(string subject, string bodyMessage)
        {
            System.Net.Mail.MailMessage mailMessage =
                new System.Net.Mail.MailMessage
                {
                    From = Configuration.AddressFrom
                };
            foreach (var address in Configuration.AddressesTo)
            {
                mailMessage.To.Add(address);
            }

            mailMessage.Subject = subject;
            mailMessage.Body = bodyMessage;
            return mailMessage;
        }

        void DoThreadMethod()
        {
            // Starts at one tick so each loop pass waits 10 ms while idle, which avoids a busy
            // spin on an empty queue.
            int actualTimeForSleep = 1;
            do
            {
                while (actualTimeForSleep-- > 0)
                {
                    Thread.Sleep(10);
                    // Checking the stop flag on every 10 ms tick lets Dispose end a long error
                    // pause within about 10 ms.
                    if (shouldBeRun == false)
                    {
                        break;
                    }
                }
                actualTimeForSleep = 1;
                if (messageQueue.IsEmpty)
                {
                    continue;
                }
                var nextElementToSend =
                    messageQueue.Peek();
                try
                {
                    using (var mailMessage = CreateMessage(nextElementToSend.Item1, nextElementToSend.Item2))
                    {
                        smtpClient.Send(mailMessage);
                    }
                    // Dequeued only after a successful send, so a failed message is retried after
                    // the pause rather than lost.
                    messageQueue.Dequeue();
                }
                catch (Exception ex)
                {
                    var message = string.Format("Error on sending mail. Mail Message was : {0} {1}", Environment.NewLine, nextElementToSend.Item2);
                    Trace.TraceError(message.ToErrorMessage(ex));
                    // After a failure during shutdown the thread quits rather than retrying, so
                    // the remaining queued messages are dropped.
                    if (shouldBeRun == false)
                    {
                        return;
                    }
                    // After a failure the next pass waits stopTimeErrorCase ticks before retrying
                    // the same message.
                    actualTimeForSleep = stopTimeErrorCase;
                }
            } while (shouldBeRun || messageQueue.IsEmpty == false);
        }
        /// <summary>
        /// Whether the queue is empty
        /// </summary>
        public bool QueueIsEmpty => messageQueue?.IsEmpty ?? true;
        /// <summary>
        /// Dispose Mailer
        /// </summary>
        public void Dispose()
        {
            shouldBeRun = false;
            // Blocks until the worker has exited, so the client is not disposed while a send is in
            // progress.
            thread?.WaitForStatus(System.Threading.ThreadState.Stopped | System.Threading.ThreadState.Aborted);
            thread = null;
            try
            {
                smtpClient?.Dispose();
            }
            catch
            {
            }
            smtpClient = null;

            // Nulling the queue is why QueueIsEmpty guards against null and reports true after
            // disposal.
            messageQueue = null;
            GC.SuppressFinalize(this);
        }
    }
}
