using System.Linq;
using System.Text.RegularExpressions;

namespace Focus8W.Areas.Security.Models
{
    /// <summary>
    /// Checks of what a user types: each check needs at least iMinLength characters.
    /// </summary>
    public static class UserValidation
    {
        public static bool CheckEmail(this string sEmail)
        {
            return Regex.IsMatch(sEmail, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        public static bool CheckPhoneNumber(string sPhone)
        {
            return Regex.IsMatch(sPhone, @"^\+?[0-9][0-9 \-]{5,}$");
        }

        public static bool CheckNumeric(string sText, int iMinLength)
        {
            return sText.Length >= iMinLength && sText.All(char.IsDigit);
        }

        public static bool CheckAlphabets(string sText, int iMinLength)
        {
            return sText.Length >= iMinLength && sText.All(char.IsLetter);
        }

        /// <summary>
        /// Letters and digits only, with at least one of each.
        /// </summary>
        public static bool CheckAlphaNumeric(string sText, int iMinLength)
        {
            return sText.Length >= iMinLength && sText.All(char.IsLetterOrDigit) && sText.Any(char.IsLetter) && sText.Any(char.IsDigit);
        }

        /// <summary>
        /// As CheckAlphaNumeric, with at least one lower-case and one upper-case letter.
        /// </summary>
        public static bool CheckAlphaNumericForStarCase(string sText, int iMinLength)
        {
            return CheckAlphaNumeric(sText, iMinLength) && sText.Any(char.IsLower) && sText.Any(char.IsUpper);
        }

        /// <summary>
        /// At least one letter, one digit and one other character.
        /// </summary>
        public static bool CheckAlphaNumericAndSplCharacters(string sText, int iMinLength)
        {
            return sText.Length >= iMinLength && sText.Any(char.IsLetter) && sText.Any(char.IsDigit) && sText.Any(c => !char.IsLetterOrDigit(c));
        }

        /// <summary>
        /// As CheckAlphaNumericAndSplCharacters, with at least one lower-case and one upper-case letter.
        /// </summary>
        public static bool CheckAlphaNumAndSplChaForStarCase(string sText, int iMinLength)
        {
            return CheckAlphaNumericAndSplCharacters(sText, iMinLength) && sText.Any(char.IsLower) && sText.Any(char.IsUpper);
        }
    }
}
