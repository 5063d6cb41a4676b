/*
 * Backs the settings screen: it loads a question file from CSV, keeps the language and option
 * toggles, and persists each toggle to Settings.Default as soon as it changes. Opening a file
 * shows a dialog and parses the CSV into a QuestionFile, whose first column header becomes the
 * headline and whose numbered rows become questions. It marks FileChanged when a different path
 * was picked, so the main view model resets the game. Read errors are reported in a message box
 * and clear Filename.
 */
using Microsoft.Data.Analysis;
using Microsoft.Win32;
using Quizbuzzer.Domain;
using Quizbuzzer.Properties;
using Quizbuzzer.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Quizbuzzer.ViewModels
{
    public class SettingsViewModel : NotifiyPropertyChanged
    {
        /// <summary>
        /// Stays null until a file is chosen or deleted; deleting sets it to String.Empty.
        /// </summary>
        private String filename;
        public string Filename { get => this.filename; set => Set(ref this.filename, value); }

        public LocalizationUtil Localization
        {
            get;
        } = LocalizationUtil.Instance;

        private bool fileChanged = false;
        public bool FileChanged { get => this.fileChanged; set => Set(ref this.fileChanged, value); }

        private String headline;
        public String Headline { get => this.headline; set => Set(ref this.headline, value); }

        /// <summary>
        /// A plain property without change notification; a replaced collection reaches the game
        /// view model when the start screen opens.
        /// </summary>
        public ObservableCollection<Question> Questions { get; set; }
        // Language
        public ObservableCollection<String> Languages { get; set; } = new ObservableCollection<string>(LocalizationUtil.Instance.Languages.Select(l => l.NativeName));

        private String selectedLanguage;
        public String SelectedLanguage
        {
            get =>
                this.selectedLanguage;

            set
            {
                // Looks the lowercased value up in SupportedLanguages and ignores values not
                // found, leaving the selection and saved language unchanged; value must not be
                // null since ToLower is called on it.
                if (!LocalizationUtil.Instance.SupportedLanguages.TryGetValue(value.ToLower(), out var language))
                    return;

                // Maps the language to its family's native name and then to its index in
                // Languages, which is built from Localization.Languages in the same order, so the
                // same index yields the matching CultureInfo.
                string nativetext = LocalizationUtil.GetLanguageFamilyOfLanguage(language).NativeName;

                int langIndex = Languages.IndexOf(nativetext);
                if (langIndex < 0 || langIndex > this.Localization.Languages.Count())
                    return;
                CultureInfo languageculture = this.Localization.Languages.ElementAt(langIndex);

                // Loads the language and stores its two-letter code, so the choice survives
                // restarts.
                Set(ref selectedLanguage, nativetext);
                Localization.LoadLanguage(languageculture.TwoLetterISOLanguageName);
                Settings.Default.Language = languageculture.TwoLetterISOLanguageName;
                Settings.Default.Save();
            }
        }
        // Button for Random Play Enablement -> when a question is active & Randomize finished
        private bool playButtonEnabled = true;
        public bool PlayButtonEnabled
        {
            get => this.playButtonEnabled;
            // Each toggle setter writes and saves Settings.Default immediately, including when the
            // constructor assigns the stored values back.
            set
            { Set(ref playButtonEnabled, value); Settings.Default.EnbledPlayButton = value; Settings.Default.Save(); }
        }

        // Button for starting the software automatically as soon as the booth is started
        private bool startUpEnabled = true;
        public bool StartUpEnabled
        {
            get => startUpEnabled;
            set
            { Set(ref startUpEnabled, value); Settings.Default.StartUpEnabled = value; Settings.Default.Save(); }
        }

        // if true after an incorrect answer buzzers will be deactivated in the round 
        private bool lockBuzzerAfterWrong;

        public bool LockBuzzerAfterWrong
        {
            get => lockBuzzerAfterWrong;
            set
            { Set(ref lockBuzzerAfterWrong, value); Settings.Default.LockOnWrongAnswer = value; Settings.Default.Save(); }
        }

        private bool resultColorEnabled;

        public bool ResultColorEnabled
        {
            get => resultColorEnabled;
            set
            { Set(ref resultColorEnabled, value); Settings.Default.ResultColorEnabled = value; Settings.Default.Save(); }
        }

        private bool reviewSoundEnabled;

        public bool ReviewSoundEnabled
        {
            get => reviewSoundEnabled;
            set
            { Set(ref reviewSoundEnabled, value); Settings.Default.ReviewSound = value; Settings.Default.Save(); }
        }



        public SettingsViewModel()
        {
            this.OpenFile = new AsyncDelegateCommand(this.getFilePathAsync);
            this.DeleteFile = new DelegateCommand(this.deleteFilePath);
            // Sends Reset by broadcast only. If no address is found for the SSID, an error box is
            // shown and nothing is sent, with no per-buzzer fallback.
            ResetBuzzers = new DelegateCommand(async (_) =>
            {
                var ipv4 = await NetworkUtil.GetIPAddressForSSID("BuzzerMinelin");
                if(ipv4 == null)
                {
                   await ShowError(this.Localization.ConnectionErrorText, this.Localization.ConnectionErrorTitleText);
                   return;
                }
                BuzzerUtil.SendBroadcastCommandToALLBuzzers(ToDo.Reset, ipv4);
            }, (a) => true);

            this.PlayButtonEnabled = Settings.Default.EnbledPlayButton;
            this.StartUpEnabled = Settings.Default.StartUpEnabled;
            this.SelectedLanguage = LocalizationUtil.Instance.CurrentCulture.NativeName;
            LockBuzzerAfterWrong = Settings.Default.LockOnWrongAnswer;
            ResultColorEnabled = Settings.Default.ResultColorEnabled;
            ReviewSoundEnabled = Settings.Default.ReviewSound;
        }
        private async Task getFilePathAsync(object obj)
        {

            var dialog = new OpenFileDialog() { DefaultExt = ".csv", Filter = ".csv-Datei (.csv)|*.csv" };
            var result = dialog.ShowDialog();

            if (result == true)
            {
                // Compared before Filename is overwritten; re-picking the same path leaves
                // FileChanged false, so the game is not reset.
                this.FileChanged = this.Filename != dialog.FileName;
                this.Filename = dialog.FileName;


                var fileData = await readFileAsync(this.Filename);
                // A null result means the read failed; headline and questions keep their previous
                // values, and Filename has already been cleared on read errors.
                if (fileData == null)
                {
                    return;
                }
                this.Headline = fileData.Headline;
                this.Questions = new ObservableCollection<Question>(fileData.Questions);
            }
        }

        private void deleteFilePath(object a)
        {
            this.Filename = String.Empty;
            this.Questions = null;
            this.Headline = String.Empty;
            this.FileChanged = true;
        }


        private Task ShowError(string message, string caption)
        {
            // The message box runs on a thread-pool thread, and callers await the returned task,
            // so they resume only after the box is closed.
            var task = Task.Run(() => MessageBox.Show(message, caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error, System.Windows.MessageBoxResult.OK));
            Thread.Sleep(50);
            return task;
        }
        private async Task<QuestionFile> readFileAsync(String filename)
        {
            if (filename == null || filename == String.Empty)
                return null;
            DataFrame csvContent = null;
            try
            {
                try
                {
                    // Tries semicolon-separated first with code page 1252; if the exception
                    // message mentions the delimiter, the file is reloaded as comma-separated.
                    csvContent = DataFrame.LoadCsv(filename, ';', encoding: Encoding.GetEncoding(1252));
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Delimiter"))
                    {
                        csvContent = DataFrame.LoadCsv(filename, ',', encoding: Encoding.GetEncoding(1252));

                    }
                    else
                    {
                        // Any other error is rethrown into the outer handlers, which pick the
                        // message by exception type.
                        throw ex;
                    }
                }


            }
            catch (IOException)
            {
                // File access errors, format errors and anything else each get their own localized
                // text; every case clears Filename and leaves csvContent null.
                await ShowError(this.Localization.MessageBoxText, this.Localization.Caption);
                this.Filename = String.Empty;
            }
            catch (FormatException)
            {
                await ShowError(this.Localization.FormatErrorText, this.Localization.Caption);
                this.Filename = String.Empty;
            }
            catch(System.Exception)
            {
                await ShowError(this.Localization.UnexpectedErrorText, this.Localization.Caption);
                this.Filename = String.Empty;
            }

            QuestionFile currentFile = null;

            if (csvContent != null)
            {
                // The first column's header name becomes the headline, so the file's header row
                // carries the quiz title.
                currentFile = new QuestionFile() { Headline = csvContent.Columns[0].Name.ToString() };
                foreach (DataFrameRow row in this.filteredRows(csvContent))
                {
                    String[] rowAsStrings = row.Select(f => f?.ToString() ?? String.Empty).ToArray();
                    currentFile.Questions.Add(this.questionFromCurrentRow(rowAsStrings));
                }
            }

            return currentFile;
        }

        public ICommand OpenFile { get; private set; }

        public ICommand DeleteFile { get; private set; }

        public ICommand ResetBuzzers { get; private set; }

        private IEnumerable<DataFrameRow> filteredRows(DataFrame data) => data.Rows.Where(r =>
        {
            String[] rowAsStrings = r.Select(f => f?.ToString() ?? String.Empty).ToArray();

            // Keeps rows whose first field parses as an int and whose second field is non-empty,
            // e.g. "3;Capital?;Paris" stays, while "x;Capital?" or "3;" is dropped.
            return rowAsStrings[0] != String.Empty && rowAsStrings[1] != String.Empty && int.TryParse(rowAsStrings[0], out _); // all are non null and the linecounter is an int
        });

        private Question questionFromCurrentRow(String[] fields)
        {
            
            // Field 0, the row number, is dropped; field 1 is the question text.
            Question question = new Question() { QuestionText = fields[1] };
            for (int i = 2; i < fields.Length; i++)
            {
                if (fields[i] != String.Empty)
                {
                    // Only field 2 is marked correct, and empty fields are skipped, so e.g.
                    // "1;Q;A;;C" gives answers A (correct) and C. If field 2 is empty, no answer
                    // is marked correct.
                    question.Answers.Add(new Answer() { IsCorrect = i == 2, Text = fields[i] });
                }
            }
            return question;
        }
    }
}
