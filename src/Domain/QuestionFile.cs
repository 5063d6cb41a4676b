using System.Collections.Generic;

namespace Quizbuzzer.Domain
{
    /// <summary>
    /// The content of a loaded question file: its headline and its questions.
    /// </summary>
    public class QuestionFile
    {
        public string Headline { get; set; }

        public List<Question> Questions { get; } = new List<Question>();
    }
}
