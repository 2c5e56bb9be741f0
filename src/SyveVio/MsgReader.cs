/*
 * Splits a log file into message records. A line that starts with a timestamp and is not within
 * sameTimeValue milliseconds of the current message begins a new record, and every other line
 * joins the current record's text. processFile reads the whole file and decides for each line
 * whether it starts, joins or continues a message, with lastmsg tracking the current one. It hands
 * each starting line to parseFirstLine, which cuts the line into its fields.
 */
namespace SyveVio
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System;
    using System.Globalization;

    public class MsgReader
    {
        public static List<MSG> processFile(string fileName, int sameTimeValue)
        {
            List<string> lines = new List<string>();
            List<MSG> msgs = new List<MSG>();
            MSG lastmsg = null;
            MemoryStream ms = new MemoryStream();
            int lineNumber = 0;
            // FileShare.ReadWrite allows opening a file that another process is still writing, and
            // copying it into memory first releases the file before parsing begins.
            using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                file.CopyTo(ms);
            ms.Position = 0;

            using (StreamReader reader = new StreamReader(ms, System.Text.Encoding.Default))
            {
                while (!reader.EndOfStream)
                {
                    lines.Add(reader.ReadLine());
                }
            }

            foreach (var line in lines)
            {
                bool hasDate = false;
                bool hasSameTime = false;
                DateTime parsedDate = new DateTime();
                lineNumber++;
                // The timestamp format is exactly 23 characters long, so only longer lines are
                // tried. A timestamp earlier than the current message's gives a negative
                // difference and also counts as the same time.
                if (line.Length > 25)
                {
                    hasDate = DateTime.TryParseExact(line.Substring(0, 23), "yyyy-MM-dd HH:mm:ss,fff", new CultureInfo("de-DE"), DateTimeStyles.None, out parsedDate);
                    if (lastmsg != null)
                    {
                        var ts = parsedDate - lastmsg.TS;
                        if (ts.TotalMilliseconds < sameTimeValue)
                        {
                            hasSameTime = true;
                        }
                    }
                }
                if (hasDate)
                {
                    string unique = $"{Path.GetFileName(fileName)}{lineNumber}";
                    // Inside the sameTimeValue window a dated line does not start a record of its
                    // own.
                    if (!hasSameTime)
                    {
                        lastmsg = parseFirstLine(line, fileName, parsedDate, unique);
                        msgs.Add(lastmsg);
                    }
                    else
                    {
                        MSG tMsg = parseFirstLine(line, fileName, parsedDate, unique);
                        if (lastmsg != null)
                        {
                            if (msgs.Last().ID == lastmsg.ID)
                            {
                                MSG xmsg = msgs.Last();
                                // Only the parsed text is appended, without the line's timestamp,
                                // category, thread or class.
                                xmsg.Message += Environment.NewLine + tMsg.Msg1stL;
                            }
                            else
                            {
                                MSG gMsg = msgs.Find(x => x.ID == lastmsg.ID);
                                gMsg.Message += Environment.NewLine + line;
                            }
                        }
                    }
                }
                else
                {
                    // Lines without a timestamp continue the current message. Lines before the
                    // first dated line are dropped because lastmsg is still null.
                    if (lastmsg != null)
                    {
                        if (msgs.Last().ID == lastmsg.ID)
                        {
                            MSG xmsg = msgs.Last();
                            xmsg.Message += Environment.NewLine + line;
                        }
                        else
                        {
                            MSG gMsg = msgs.Find(x => x.ID == lastmsg.ID);
                            gMsg.Message += Environment.NewLine + line;
                        }
                    }
                }
            }
            return msgs;
        }

        /// <summary>
        /// Expects the timestamp and one space, then a category, a bracketed thread, the class and
        /// the text. For "&lt;timestamp&gt; INFO [main] Foo - hello" it yields INFO, [main], Foo
        /// and hello. A missing space or bracket makes IndexOf return -1, and Substring or IndexOf
        /// then throws.
        /// </summary>
        private static MSG parseFirstLine(string line, string MessageSource, DateTime parsedDate, string unique)
        {
            string content;
            string category = "";
            string thread = "";
            string klasse = "";
            MSG msg = new MSG(false);
            int i;
            int startAt = 24;
            //sucht Category
            i = line.IndexOf(" ", startAt);
            category = line.Substring(startAt, i - startAt);

            //sucht Thread
            startAt = line.IndexOf("[");
            i = line.IndexOf("]", startAt);
            thread = line.Substring(startAt, i - startAt + 1);

            //sucht Klasse
            startAt = i + 1;
            while (line.Substring(startAt, 1) == " ")
            {
                startAt++;
            }
            i = line.IndexOf(" ", startAt);
            klasse = line.Substring(startAt, i - startAt);

            startAt = i;
            while (line.Substring(startAt, 1) == " ")
            {
                startAt++;
            }

            // startAt is the first non-space after the class, so starting one character earlier
            // takes in one space that Trim removes. "- hello" then loses the dash and the space
            // after it.
            content = line.Substring(startAt - 1, line.Length - startAt + 1);
            content = content.Trim().TrimStart('-').TrimStart();

            msg.ID = unique;
            msg.TS = parsedDate;
            msg.Kat = category;
            msg.Thread = thread;
            msg.Klasse = klasse;
            msg.Message = content;
            msg.Msg1stL = content;
            msg.Source = MessageSource;
            return msg;
        }
    }
}
