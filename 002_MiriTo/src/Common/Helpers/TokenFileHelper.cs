/*
 * Writes selected AppConf settings to a key-value token file and applies such pairs back.
 * CreateToken stores each value with ToString under a fixed key and saves the file to \.mirito,
 * the root of the current drive. ApplyToken reads the same keys, converts each one with Convert or
 * Enum.Parse, and applies each key that is present in the order written.
 */
using MiriTo.Common.BusinessObjects;
using System;
using System.Linq;

namespace MiriTo.Common.Helpers
{
	public static class TokenFileHelper
	{
		#region static methods
		/// <summary>
		/// Values are written with the current culture, and ApplyToken parses them with Convert in
		/// the current culture. Numbers therefore read back as written only under the same culture
		/// settings.
		/// </summary>
		public static void CreateToken()
		{
			new TokenFile {
				{ "guid", AppConf.Guid },
				{ "serial", AppConf.AppSerial },
				{ "version", AppConf.AppVersion },
				{ "kw", AppConf.MoistSensors.Current.KWoil.ToString() },
				{ "zw", AppConf.MoistSensors.Current.ZWoil.ToString() },
				{ "h2UserExperience", AppConf.H2UserExperience.ToString() },
				{ "h2SGCFfactorySet", AppConf.H2SGCFfactorySet.ToString() },
				{ "h2SGCFfactory", AppConf.H2SGCFfactory.ToString() },
				{ "h2SGCFactive", AppConf.H2SGCFactive.ToString() },
				{ "h2ConsFactorySet", AppConf.H2ConsFactorySet.ToString() },
				{ "h2ConsFactory", AppConf.H2ConsFactory.ToString() },
				{ "h2ConsActive", AppConf.H2ConsActive.ToString() },
				{ "h2SensActive", AppConf.H2SensActive.ToString() },
				{ "h2GasKc", AppConf.H2GasKc.ToString() },
				{ "csvNumLines", AppConf.CsvNumLines.ToString() },
				{ "csvContentQuote", AppConf.CsvContentQuote },
				{ "csvDecimalSymbol", AppConf.CsvDecimalSymbol },
				{ "csvListSeparator", AppConf.CsvListSeparator }
			}.Save(@"\.mirito");
		}

		public static void ApplyToken(System.Collections.Generic.IDictionary<string, string> token)
		{
			// An empty dictionary changes nothing, not even DebugPgaTxt.
			if (!token.Any())
				return;

			// A parse failure stops at that key. Settings already applied stay, later keys and the
			// DebugPgaTxt reset are skipped, and no error reaches the caller.
			try
			{
				if (token.ContainsKey("guid"))
					AppConf.Guid = token["guid"];

				if (token.ContainsKey("serial"))
				{
					AppConf.AppSerial = token["serial"];
				}

				// Both moisture values are needed. Together they create a new sensor entry named
				// "restored" and make it the current one.
				if (token.ContainsKey("kw") && token.ContainsKey("zw"))
				{
					var kw = Convert.ToSingle(token["kw"]);
					var zw = Convert.ToSingle(token["zw"]);

					var index = AppConf.MoistSensors.CreateNew("restored", kw, zw);
					AppConf.MoistSensors.SetCurrent(index);
				}
				// ignoreCase is false, so the name must match case exactly. Enum.Parse also
				// accepts a numeric string.
				if (token.ContainsKey("h2UserExperience"))
					AppConf.H2UserExperience = (H2UserExperience)Enum.Parse(typeof(H2UserExperience), token["h2UserExperience"], false);
				if (token.ContainsKey("h2SGCFfactorySet"))
					AppConf.H2SGCFfactorySet = Convert.ToBoolean(token["h2SGCFfactorySet"]);
				// A stored factory value also sets its Set flag to true, overriding a false read
				// just before. h2ConsFactory below works the same way.
				if (token.ContainsKey("h2SGCFfactory"))
				{
					AppConf.H2SGCFfactory = Convert.ToSingle(token["h2SGCFfactory"]);
					AppConf.H2SGCFfactorySet = true;
				}
				if (token.ContainsKey("h2SGCFactive"))
					AppConf.H2SGCFactive = Convert.ToSingle(token["h2SGCFactive"]);
				if (token.ContainsKey("h2ConsFactorySet"))
					AppConf.H2ConsFactorySet = Convert.ToBoolean(token["h2ConsFactorySet"]);
				if (token.ContainsKey("h2ConsFactory"))
				{
					AppConf.H2ConsFactory = Convert.ToSingle(token["h2ConsFactory"]);
					AppConf.H2ConsFactorySet = true;
				}
				if (token.ContainsKey("h2ConsActive"))
					AppConf.H2ConsActive = Convert.ToSingle(token["h2ConsActive"]);
				if (token.ContainsKey("h2SensActive"))
					AppConf.H2SensActive = Convert.ToSingle(token["h2SensActive"]);
				if (token.ContainsKey("h2GasKc"))
					AppConf.H2GasKc = Convert.ToSingle(token["h2GasKc"]);
				if (token.ContainsKey("csvNumLines"))
					AppConf.CsvNumLines = Convert.ToInt32(token["csvNumLines"]);
				if (token.ContainsKey("csvContentQuote"))
					AppConf.CsvContentQuote = token["csvContentQuote"];
				if (token.ContainsKey("csvDecimalSymbol"))
					AppConf.CsvDecimalSymbol = token["csvDecimalSymbol"];
				if (token.ContainsKey("csvListSeparator"))
					AppConf.CsvListSeparator = token["csvListSeparator"];
				
				AppConf.DebugPgaTxt = false;
			}
			catch (Exception)
			{
			}
		}
		#endregion
	}
}
