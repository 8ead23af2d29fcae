// Stand-in for UnityStarFish's DeviceLocale: the device's language, here this machine's culture.
using System.Globalization;

namespace UnityStarFish
{
	public class DeviceLocale
	{
		public enum Language
		{
			EN,
			JA,
			CN,
			TW,
			TH,
		}

		/// <summary>
		/// Any language not listed is taken as English.
		/// </summary>
		public static Language GetLanguageOrSimCountry()
		{
			CultureInfo culture = CultureInfo.CurrentUICulture;
			switch (culture.TwoLetterISOLanguageName)
			{
			case "ja":
				return Language.JA;
			case "th":
				return Language.TH;
			case "zh":
				// Traditional Chinese (Taiwan, Hong Kong, Macau) apart from Simplified.
				return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") || culture.Name.EndsWith("MO") ? Language.TW : Language.CN;
			default:
				return Language.EN;
			}
		}
	}
}
