using Quizbuzzer.Domain;
using Quizbuzzer.ViewModels;
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Xunit;

// Settings.Default is saved by several tests; one at a time keeps its file whole.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Quizbuzzer.Tests
{
    internal static class TestFiles
    {
        /// <summary>
        /// A question file as the program reads it: ';' separated, in code page 1252, with a
        /// headline, questions with two and three answers, an empty answer cell, blank lines and
        /// a free-text line.
        /// </summary>
        public static string WriteQuestionFile()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            File.WriteAllText(path,
                "Allgemeinwissen;Frage;Antwort 1;Antwort 2;Antwort 3\n" +
                "1;Wie heißt die Hauptstadt von Österreich?;Wien;Graz;\n" +
                "2;Wie viele Beine hat eine Spinne?;8;6;10\n" +
                "\n" +
                ";;;;\n" +
                ";Pause: Musik für alle!;;;\n" +
                "3;Welche Farbe hat ein Eisbär?;Weiß;;Braun\n",
                Encoding.GetEncoding(1252));
            return path;
        }

        /// <summary>
        /// SettingsViewModel's own loading; its public start opens a file dialog first.
        /// </summary>
        public static Task<QuestionFile> Load(SettingsViewModel settings, string path)
        {
            MethodInfo readFile = typeof(SettingsViewModel).GetMethod("readFileAsync", BindingFlags.NonPublic | BindingFlags.Instance);
            return (Task<QuestionFile>)readFile.Invoke(settings, new object[] { path });
        }
    }
}
