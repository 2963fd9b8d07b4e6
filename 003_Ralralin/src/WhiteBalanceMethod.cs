/*
 * Describes one white balance choice, as a hardware flag plus uEye algorithm and colour model
 * codes, with display names for UI lists. Names come from the library enums, or are given directly
 * when a saved choice is recreated. Equivalent compares only the codes, and ToString joins the
 * names for display.
 */
using System;
using System.Windows.Forms;
using uEye;
using uEye.Types;
using uEye.Defines;

namespace Ralralin
{
	#region  Supporting Classes
	public class WhiteBalanceMethod
	{
		public bool Hardware;
		public int Algorithm;
		public int Model;
		public string AlgorithmName;
		public string ModelName;

		public WhiteBalanceMethod()
		{
			// Algorithm and Model stay 0, and ModelName stays null.
			Hardware = true;	// default if built with default args
			AlgorithmName = "undefined"; // temporary
		}

		// use this for UI ojects
		public WhiteBalanceMethod(bool hardware, int algorithm, int model)
		{
			Hardware = hardware;
			Algorithm = algorithm;
			Model = model;
			// Only GrayWorld and Rgb get names, and only Rgb gets a model name; other codes leave
			// both names null.
			if (algorithm == (int)Whitebalance.Type.GrayWorld)
				AlgorithmName = Whitebalance.Type.GrayWorld.ToString();
			else if (algorithm == (int)Whitebalance.Type.Rgb)
			{
				AlgorithmName = Whitebalance.Type.Rgb.ToString();
				ModelName = ModelNameFrom(Model);
			}
		}
		// use this to recreate a saved source
		public WhiteBalanceMethod(bool hardware, int algorithm, int model,
			string algorithmName, string modelName)
		{
			Hardware = hardware;
			Algorithm = algorithm;
			Model = model;
			AlgorithmName = algorithmName;
			ModelName = modelName;
		}

		public static string ModelNameFrom(int model)
		{
			// A model code that matches none of the five modes yields null.
			string modelName = null;
			if (model == (int)ColorTemperatureRgbMode.SRgbD50)
				modelName = ColorTemperatureRgbMode.SRgbD50.ToString();
			else if (model == (int)ColorTemperatureRgbMode.SRgbD65)
				modelName = ColorTemperatureRgbMode.SRgbD65.ToString();
			else if (model == (int)ColorTemperatureRgbMode.CieRgbE)
				modelName = ColorTemperatureRgbMode.CieRgbE.ToString();
			else if (model == (int)ColorTemperatureRgbMode.EciRgbD50)
				modelName = ColorTemperatureRgbMode.EciRgbD50.ToString();
			else if (model == (int)ColorTemperatureRgbMode.AdobeRgbD65)
				modelName = ColorTemperatureRgbMode.AdobeRgbD65.ToString();
			return modelName;
		}

		public bool Equivalent(WhiteBalanceMethod wbMethod)
		{
			// Names are ignored, so a recreated choice with other display names still matches.
			return Hardware == wbMethod.Hardware && Algorithm == wbMethod.Algorithm &&
				Model == wbMethod.Model;
		}

		public override string ToString() // find the string value to be given to the UI object
		{
			string theString = null;
			// For example, "Rgb" and "SRgbD65" give "Rgb; SRgbD65"; when both names are null, the
			// result is null.
			if (AlgorithmName != null)
			{
				theString = AlgorithmName;
				if (ModelName != null )
					theString += "; " + ModelName;
			}
			else 
				if (ModelName != null)
				theString = ModelName;

			return theString;
		}
	}
	#endregion
}
