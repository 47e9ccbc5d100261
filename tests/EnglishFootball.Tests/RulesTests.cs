/*
 * Checks Util's pure helpers and every layout value converter directly, with no device or storage.
 * Each case feeds one input and compares the output. Converters are called through
 * IMvxValueConverter, as a binding calls them.
 */
using System;
using System.Drawing;
using System.Globalization;
using EnglishFootball.Core;
using EnglishFootball.Core.Converters;
using EnglishFootball.Core.Model;
using MvvmCross.Converters;
using Xunit;

namespace EnglishFootball.Tests
{
    /// <summary>The rules the jobs rest on: Util and the layouts' value converters.</summary>
    public class RulesTests
    {
        /// <summary>
        /// Each accented letter maps to one plain letter, and null passes through as null.
        /// </summary>
        [Theory]
        [InlineData("ãáâàéêíõóôöúüñç", "aaaaeeioooouunc")]
        [InlineData(null, null)]
        public void RemoveAcento(string text, string expected) => Assert.Equal(expected, Util.RemoveAcento(text));

        /// <summary>
        /// When a status is given, the fixed kick-off plays no part. Statuses 1 and 2 add the
        /// minute followed by a space, or by " (+)" when stoppage is non-null, so 45 with "2" gives
        /// "45' (+)". Codes outside 0 to 5, such as 9, give null.
        /// </summary>
        [Theory]
        [InlineData(0, null, null, "not started")]
        [InlineData(1, 30, null, "1st time | 30' ")]
        [InlineData(1, 45, "2", "1st time | 45' (+)")]
        [InlineData(2, 90, "3", "2nd half | 90' (+)")]
        [InlineData(3, null, null, "match break")]
        [InlineData(4, 90, null, "match finalized")]
        [InlineData(5, null, null, "match in progress")]
        [InlineData(9, null, null, null)]
        public void BuscaStatusJogo_ByStatus(int status, int? minute, string stoppage, string expected) =>
            Assert.Equal(expected, Util.BuscaStatusJogo("2026-01-01T15:00:00", status, minute, stoppage));

        /// <summary>
        /// Offsets around the 110-minute rule: 60 minutes ahead is not started, 30 past is in
        /// progress, and 111 past, one beyond 110, is finalized.
        /// </summary>
        [Theory]
        [InlineData(60, "not started")]
        [InlineData(-30, "match in progress")]
        [InlineData(-111, "match finalized")]
        public void BuscaStatusJogo_NullStatusGoesByKickoff(int minutesFromNow, string expected)
        {
            // The feed's dates carry no offset and are read as UTC.
            var dt = DateTime.UtcNow.AddMinutes(minutesFromNow).ToString("yyyy-MM-ddTHH:mm:ss");
            Assert.Equal(expected, Util.BuscaStatusJogo(dt, null, null, null));
        }

        /// <summary>
        /// With no status, a date that can't be parsed gives null rather than an exception.
        /// </summary>
        [Fact]
        public void BuscaStatusJogo_NullStatusAndBadDate_IsNull() => Assert.Null(Util.BuscaStatusJogo("not a date", null, null, null));

        /// <summary>
        /// "yr" shares the red-card icon with "rc". Unknown codes and null give an empty string,
        /// not null.
        /// </summary>
        [Theory]
        [InlineData("g", "iconBall")]
        [InlineData("yc", "iconYellowCard")]
        [InlineData("rc", "iconRedCard")]
        [InlineData("yr", "iconRedCard")]
        [InlineData("sup", "iconUp")]
        [InlineData("sdown", "iconDown")]
        [InlineData("pp", "iconNoGoal")]
        [InlineData("x", "")]
        [InlineData(null, "")]
        public void BuscaImagemEvento(string code, string icon) => Assert.Equal(icon, Util.BuscaImagemEvento(code));

        /// <summary>
        /// The crest tag picks the league, and the blank crest falls to "primeiraDivisao".
        /// </summary>
        [Theory]
        [InlineData("arsenal", "primeiraDivisao")]
        [InlineData("_blankescudo", "primeiraDivisao")]
        [InlineData("leeds", "segundaDivisao")]
        public void BuscaCampeonato(string tag, string league) => Assert.Equal(league, Util.BuscaCampeonato(tag));

        /// <summary>
        /// Both names are lower-cased, spaces become underscores and accents go, and the two are
        /// joined with "_x_". A null home team gives null.
        /// </summary>
        [Theory]
        [InlineData("Aston Villa", "Málaga", "aston_villa_x_malaga")]
        [InlineData(null, "Leeds", null)]
        public void BuscaNomeArquivo(string home, string away, string name) =>
            Assert.Equal(name, Util.BuscaNomeArquivo(new Jogo { T1 = home, T2 = away }));

        /// <summary>
        /// ImageSourceConverter drops accents, dots and spaces and turns "-" into "_".
        /// ImageVariacaoConverter matches "+" and "-" exactly, so " +" falls to the equal icon.
        /// StatusBgConverter and StatusDescColorConverter treat statuses 1 and 2 alike.
        /// </summary>
        [Theory]
        [InlineData(typeof(ControlVisibilityConverter), true, "visible")]
        [InlineData(typeof(ControlVisibilityConverter), false, "gone")]
        [InlineData(typeof(JogoVisibilityConverter), true, "visible")]
        [InlineData(typeof(JogoVisibilityConverter), false, "gone")]
        [InlineData(typeof(ImageSourceConverter), "Málaga C.F-B", "malagacf_b")]
        [InlineData(typeof(ImageSourceConverter), "", null)]
        [InlineData(typeof(ImageURLSourceConverter), "https://images.example/a.jpg", "https://images.example/a.jpg")]
        [InlineData(typeof(ImageURLSourceConverter), null, null)]
        [InlineData(typeof(ImageVariacaoConverter), "+", "iconup")]
        [InlineData(typeof(ImageVariacaoConverter), "-", "icondown")]
        [InlineData(typeof(ImageVariacaoConverter), " +", "iconequal")]
        [InlineData(typeof(ImageVariacaoConverter), null, null)]
        [InlineData(typeof(StatusBgConverter), 1, "res:bg_green_radius_10dp")]
        [InlineData(typeof(StatusBgConverter), 2, "res:bg_green_radius_10dp")]
        [InlineData(typeof(StatusBgConverter), 3, "res:bg_blue_radius_10dp")]
        [InlineData(typeof(StatusBgConverter), 4, "res:bg_gray_radius_10dp")]
        [InlineData(typeof(StatusDescColorConverter), 1, "ForestGreen")]
        [InlineData(typeof(StatusDescColorConverter), 2, "ForestGreen")]
        [InlineData(typeof(StatusDescColorConverter), 3, "Blue")]
        [InlineData(typeof(StatusDescColorConverter), 4, "Black")]
        [InlineData(typeof(StatusDescConverter), 1, "1st time")]
        [InlineData(typeof(StatusDescConverter), 2, "2nd half")]
        [InlineData(typeof(StatusDescConverter), 3, "match break")]
        [InlineData(typeof(StatusDescConverter), 4, "match finished")]
        [InlineData(typeof(StatusDescConverter), 0, "")]
        [InlineData(typeof(StatusJogoVisibilityConverter), 0, "gone")]
        [InlineData(typeof(StatusJogoVisibilityConverter), 4, "visible")]
        [InlineData(typeof(StringReverseConverter), "Leeds", "sdeeL")]
        [InlineData(typeof(StringReverseConverter), null, "")]
        [InlineData(typeof(TextColorConverter), 1, "Green")]
        [InlineData(typeof(TextColorConverter), 2, "Blue")]
        [InlineData(typeof(TextColorConverter), 3, "Orange")]
        [InlineData(typeof(TextColorConverter), 4, "Red")]
        [InlineData(typeof(TextColorConverter), 0, "Black")]
        public void Converter(Type converter, object value, string shown)
        {
            // As the binding calls it; colours are compared by name.
            var result = ((IMvxValueConverter)Activator.CreateInstance(converter)).Convert(value, typeof(object), null, CultureInfo.InvariantCulture);
            // A Color is compared by its name; any other result is cast to string, so a null
            // result compares as null.
            Assert.Equal(shown, result is Color color ? color.Name : (string)result);
        }
    }
}
