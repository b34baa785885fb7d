using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BrameVel.BL;
using BrameVel.Spider.DB.Entities;

namespace BrameVel
{
    /// <summary>
    /// The readability of a text (a page's, or the part of it chosen): its words, sentences and
    /// letters, the language it seems to be in, and the published scores, computed with the
    /// syllables counted for the language given. Scores are rounded to two decimals; a text
    /// without words scores 0.
    /// </summary>
    public class ReadabilityItem
    {
        private const string Vowels = "aeiouyàáâäãåèéêëìíîïòóôöõùúûüýÿæœ";

        // A sentence ends at . ! ? followed by a space, and at a line break (the end of a block).
        private static readonly Regex SentenceBreak = new Regex(@"(?<=[.!?…])\s+|[\r\n]+", RegexOptions.Compiled);

        private static readonly Dictionary<string, HashSet<string>> StopWords = new Dictionary<string, HashSet<string>>
        {
            { "en", WordSet("the and of to is in that it for with you are this was") },
            { "fr", WordSet("le la les et des est une un du que pour dans pas sur") },
            { "it", WordSet("il di che la per non una sono del della con gli nel") },
            { "es", WordSet("el la de que y los las en por con una para es del") },
            { "de", WordSet("der die und das ist nicht ein eine zu mit den von sich") },
            { "pt", WordSet("o de que os uma um não para com do da em no") },
            { "nl", WordSet("de het een en van is dat niet op met voor zijn ook") }
        };

        public CrawledPage Page { get; set; }

        public string Url
        {
            get { return Page != null ? Page.Url : null; }
        }

        public string Title
        {
            get { return Page != null ? Page.Title : null; }
        }

        /// <summary>
        /// The ISO 639-1 code of the language most of the text's common words belong to (of en, fr,
        /// it, es, de, pt, nl); null when too few of them are found.
        /// </summary>
        public string DetectedLanguage { get; private set; }

        public int Words { get; private set; }

        public int Sentences { get; private set; }

        public int Letters { get; private set; }

        public double EN_FleschReadingEase { get; private set; }

        public double EN_FleschKincaid { get; private set; }

        public double Fog { get; private set; }

        public double Smog { get; private set; }

        public double ARI { get; private set; }

        public double CLI { get; private set; }

        public double AvgReadLev { get; private set; }

        public double IT_FleschVaccaFranchina1972 { get; private set; }

        public double IT_FleschVaccaFranchina1986 { get; private set; }

        public double IT_Gulpease { get; private set; }

        public double FR_KandelMoles { get; private set; }

        public double FR_Szigriszt { get; private set; }

        public double ES_Huerta { get; private set; }

        public double ES_Szigriszt { get; private set; }

        /// <summary>
        /// The readability of the text, its syllables counted by the rules of the language (en,
        /// fr, it, es; any other code counts vowel groups).
        /// </summary>
        public static ReadabilityItem FromText(string text, string language)
        {
            var item = new ReadabilityItem();
            var hits = StopWords.Keys.ToDictionary(k => k, k => 0);
            int syllables = 0;
            int polysyllables = 0;
            foreach (string sentence in SentenceBreak.Split(text ?? string.Empty))
            {
                MatchCollection words = HtmlSuggestions.WordRegex.Matches(sentence);
                if (words.Count > 0)
                {
                    item.Sentences++;
                }
                foreach (Match word in words)
                {
                    item.Words++;
                    item.Letters += word.Value.Count(char.IsLetterOrDigit);
                    int s = CountSyllables(word.Value, language);
                    syllables += s;
                    polysyllables += s >= 3 ? 1 : 0;
                    string lower = word.Value.ToLowerInvariant();
                    foreach (var pair in StopWords.Where(p => p.Value.Contains(lower)))
                    {
                        hits[pair.Key]++;
                    }
                }
            }
            var best = hits.OrderByDescending(h => h.Value).First();
            item.DetectedLanguage = best.Value >= 3 ? best.Key : null;
            if (item.Words > 0)
            {
                item.SetScores(syllables, polysyllables);
            }
            return item;
        }

        private void SetScores(int syllables, int polysyllables)
        {
            double wordsPerSentence = (double)Words / Sentences;
            double syllablesPerWord = (double)syllables / Words;
            double lettersPerWord = (double)Letters / Words;
            double sentencesPerWord = (double)Sentences / Words;

            double fk = 0.39 * wordsPerSentence + 11.8 * syllablesPerWord - 15.59;
            double fog = 0.4 * (wordsPerSentence + 100.0 * polysyllables / Words);
            double smog = 1.043 * Math.Sqrt(polysyllables * 30.0 / Sentences) + 3.1291;
            double ari = 4.71 * lettersPerWord + 0.5 * wordsPerSentence - 21.43;
            double cli = 5.88 * lettersPerWord - 29.6 * sentencesPerWord - 15.8;

            EN_FleschReadingEase = Round(206.835 - 1.015 * wordsPerSentence - 84.6 * syllablesPerWord);
            EN_FleschKincaid = Round(fk);
            Fog = Round(fog);
            Smog = Round(smog);
            ARI = Round(ari);
            CLI = Round(cli);
            AvgReadLev = Round((fk + fog + smog + ari + cli) / 5);
            // Flesch-Vacca (1972) and Franchina-Vacca (1986), with syllables per 100 words.
            IT_FleschVaccaFranchina1972 = Round(206 - 65 * syllablesPerWord - wordsPerSentence);
            IT_FleschVaccaFranchina1986 = Round(217 - 1.3 * wordsPerSentence - 60 * syllablesPerWord);
            IT_Gulpease = Round(89 + (300.0 * Sentences - 10.0 * Letters) / Words);
            FR_KandelMoles = Round(207 - 1.015 * wordsPerSentence - 73.6 * syllablesPerWord);
            // Szigriszt-Pazos perspicuity; Fernández Huerta with syllables and sentences per 100 words.
            FR_Szigriszt = ES_Szigriszt = Round(206.835 - 62.3 * syllablesPerWord - wordsPerSentence);
            ES_Huerta = Round(206.84 - 60 * syllablesPerWord - 102 * sentencesPerWord);
        }

        /// <summary>
        /// The vowel groups of the word, less a silent final e (English, not after l; French, also
        /// es); y is no vowel in Italian and Spanish. At least 1.
        /// </summary>
        internal static int CountSyllables(string word, string language)
        {
            string w = word.ToLowerInvariant();
            int count = 0;
            bool previousVowel = false;
            foreach (char c in w)
            {
                bool vowel = Vowels.IndexOf(c) >= 0 && !(c == 'y' && (language == "it" || language == "es"));
                if (vowel && !previousVowel)
                {
                    count++;
                }
                previousVowel = vowel;
            }
            bool silentE = language == "en" ? w.EndsWith("e", StringComparison.Ordinal) && !w.EndsWith("le", StringComparison.Ordinal)
                : language == "fr" && (w.EndsWith("e", StringComparison.Ordinal) || w.EndsWith("es", StringComparison.Ordinal));
            if (silentE && count > 1)
            {
                count--;
            }
            return Math.Max(1, count);
        }

        private static double Round(double value)
        {
            return Math.Round(value, 2);
        }

        private static HashSet<string> WordSet(string list)
        {
            return new HashSet<string>(list.Split(' '));
        }
    }
}
