using System.Collections.Generic;

namespace Quizbuzzer.Domain
{
    /// <summary>
    /// One question of a question file with its answers in the file's order.
    /// </summary>
    public class Question
    {
        public string QuestionText { get; set; }

        public List<Answer> Answers { get; } = new List<Answer>();
    }
}
