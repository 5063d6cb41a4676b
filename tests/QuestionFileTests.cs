/*
 * Loads a question file written in code page 1252 and checks the headline, the questions and their
 * answers. Then steps a GameViewModel through those questions, past the last one and back to the
 * start. Also checks that a game without questions shows none.
 */
using Quizbuzzer.Domain;
using Quizbuzzer.ViewModels;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Quizbuzzer.Tests
{
    public class QuestionFileTests
    {
        [Fact]
        public async Task LoadingAFileGivesItsHeadlineQuestionsAndRightAnswers()
        {
            QuestionFile file = await TestFiles.Load(new SettingsViewModel(), TestFiles.WriteQuestionFile());

            Assert.Equal("Allgemeinwissen", file.Headline);
            // Only three questions are expected. The blank line, the row of empty cells and the
            // free-text line without a number give none.
            Assert.Equal(new[] { "Wie heißt die Hauptstadt von Österreich?", "Wie viele Beine hat eine Spinne?", "Welche Farbe hat ein Eisbär?" },
                file.Questions.Select(q => q.QuestionText));
            // The empty third cell adds no answer. For the third question, "Weiß;;Braun" gives two
            // answers in file order.
            Assert.Equal(new[] { "Wien", "Graz" }, file.Questions[0].Answers.Select(a => a.Text));
            Assert.Equal(new[] { "8", "6", "10" }, file.Questions[1].Answers.Select(a => a.Text));
            Assert.Equal(new[] { "Weiß", "Braun" }, file.Questions[2].Answers.Select(a => a.Text));
            // In every question only the first answer is the right one.
            Assert.All(file.Questions, q => Assert.Equal(new[] { true }.Concat(Enumerable.Repeat(false, q.Answers.Count - 1)), q.Answers.Select(a => a.IsCorrect)));
        }

        [Fact]
        public async Task TheGameStepsThroughTheQuestionsAndPastTheEnd()
        {
            QuestionFile file = await TestFiles.Load(new SettingsViewModel(), TestFiles.WriteQuestionFile());
            // CurrentQuestionNumber starts at -1, so the first NextQuestion shows index 0.
            var game = new GameViewModel { Questions = new ObservableCollection<Question>(file.Questions) };

            foreach (Question question in file.Questions)
            {
                game.NextQuestion();
                Assert.Same(question, game.CurrentQuestion.Question);
            }
            // Index 3 equals Count, so CurrentQuestion becomes null.
            game.NextQuestion();
            Assert.Null(game.CurrentQuestion);

            // A newly loaded file starts the game over, as MainViewModel does it.
            game.CurrentQuestionNumber = -1;
            game.NextQuestion();
            Assert.Same(file.Questions[0], game.CurrentQuestion.Question);
        }

        [Fact]
        public void WithoutQuestionsNoQuestionShows()
        {
            var game = new GameViewModel();

            // With Questions null, the count is taken as 0, so index 0 shows nothing.
            game.NextQuestion();

            Assert.Null(game.CurrentQuestion);
        }
    }
}
