/*
 * Wraps one Question for display. ShowAnswers starts false until ShowRightAnswerCommand sets it,
 * and the command is enabled only when the question has at least one answer.
 */
using Quizbuzzer.Domain;
using Quizbuzzer.Util;
using System.Windows.Controls;
using System.Windows.Input;

namespace Quizbuzzer.ViewModels
{
    public class QuestionViewModel : NotifiyPropertyChanged
    {
        private Question question;
        public Question Question { get => this.question; set => Set(ref this.question, value); }

        bool showAnwsers = false;
        public bool ShowAnswers { get => this.showAnwsers; set => Set(ref this.showAnwsers, value); }

        public QuestionViewModel(Question question)
        {
            this.Question = question;
            ShowRightAnswerCommand = new DelegateCommand(ShowRightAnwers, CanShowRightAnswers);
        }
        public LocalizationUtil Localization
        {
            get;
        } = LocalizationUtil.Instance;
        public bool HasAnswers
        {
            get
            {
                // A null Question yields null > 0, which is false, so the show-answers command
                // stays disabled.
                return this.Question?.Answers.Count > 0;
            }
        }
        private bool CanShowRightAnswers(object? obj) => this.HasAnswers;
        /// <summary>
        /// Once set, nothing here sets ShowAnswers back to false.
        /// </summary>
        private void ShowRightAnwers(object? obj) => this.ShowAnswers = true;

        public ICommand ShowRightAnswerCommand { get; private set; }
    }
}
