/*
 * One answer of a question, marked whether it is right.
 */
namespace Quizbuzzer.Domain
{
    public class Answer
    {
        public string Text { get; set; }

        public bool IsCorrect { get; set; }
    }
}
