using Quizbuzzer.Domain;
using Quizbuzzer.Util;
using System.Collections.ObjectModel;

namespace Quizbuzzer.ViewModels
{
    /// <summary>
    /// The game on the start page: the loaded questions, the question shown, and the options that
    /// MainViewModel copies from the settings.
    /// </summary>
    public class GameViewModel : NotifiyPropertyChanged
    {
        private int currentQuestionNumber = -1;
        /// <summary>
        /// Index of the question shown; CurrentQuestion is null before the first question, past the
        /// last one and without questions.
        /// </summary>
        public int CurrentQuestionNumber
        {
            get => this.currentQuestionNumber;
            set
            {
                Set(ref this.currentQuestionNumber, value);
                this.CurrentQuestion = value >= 0 && value < (this.Questions?.Count ?? 0) ? new QuestionViewModel(this.Questions[value]) : null;
            }
        }

        private QuestionViewModel currentQuestion;
        public QuestionViewModel CurrentQuestion { get => this.currentQuestion; private set => Set(ref this.currentQuestion, value); }

        private string questionHeadline;
        public string QuestionHeadline { get => this.questionHeadline; set => Set(ref this.questionHeadline, value); }

        private ObservableCollection<Question> questions;
        public ObservableCollection<Question> Questions { get => this.questions; set => Set(ref this.questions, value); }

        private bool sideScreenVisible;
        public bool SideScreenVisible { get => this.sideScreenVisible; set => Set(ref this.sideScreenVisible, value); }

        private bool playButtonEnabled;
        public bool PlayButtonEnabled { get => this.playButtonEnabled; set => Set(ref this.playButtonEnabled, value); }

        private bool lockBuzzerAfterWrong;
        public bool LockBuzzerAfterWrong { get => this.lockBuzzerAfterWrong; set => Set(ref this.lockBuzzerAfterWrong, value); }

        private bool resultColorEnabled;
        public bool ResultColorEnabled { get => this.resultColorEnabled; set => Set(ref this.resultColorEnabled, value); }

        private bool reviewSoundEnabled;
        public bool ReviewSoundEnabled { get => this.reviewSoundEnabled; set => Set(ref this.reviewSoundEnabled, value); }

        public void NextQuestion()
        {
            this.CurrentQuestionNumber++;
        }
    }
}
