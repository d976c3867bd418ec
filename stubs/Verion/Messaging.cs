// Stand-in for the maker's framework (Verion): the message bus and the question dialog, which
// asks on a text writer and reads the answer from a text reader.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Verion.Domain.Application.Messaging
{
    public class Bus
    {
    }

    public enum MessageDialogResult
    {
        Affirmative,
        Negative
    }

    public class MessageDialog
    {
        private readonly TextReader reader;
        private readonly TextWriter writer;

        public MessageDialog(TextReader reader, TextWriter writer)
        {
            this.reader = reader;
            this.writer = writer;
        }

        public Task<MessageDialogResult> ShowQuestionAsync(string question)
        {
            writer.WriteLine($"{question} (s/n)");
            var answer = reader.ReadLine()?.Trim();
            var affirmative = string.Equals(answer, "s", StringComparison.OrdinalIgnoreCase)
                || string.Equals(answer, "sim", StringComparison.OrdinalIgnoreCase);
            return Task.FromResult(affirmative ? MessageDialogResult.Affirmative : MessageDialogResult.Negative);
        }
    }
}
