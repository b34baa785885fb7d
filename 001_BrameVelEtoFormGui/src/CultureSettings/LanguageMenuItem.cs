/*
 * Builds a language-selection menu. Its header shows the flag and native name of the active
 * language, and it holds one radio sub-item for each language from an ILanguagesProvider, plus
 * English. The constructor fills the sub-items through AddLanguageMenuItem, tagging each with its
 * CultureInfo and wiring it to menuItem_Click, and then checks the item that matches the current
 * language. A click stores the item's culture in ChosenCulture, raises LanguageChanged, copies the
 * item's image and text to the header and refreshes the checked and enabled states.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using BrameVel.WinFormGui.CultureSettings;
using BrameVel.EtoFormGui;
using Eto.Drawing;

namespace  BrameVel.EtoFormGui.CultureSettings
{
	public sealed class LanguageMenuItem : Eto.Forms.ButtonMenuItem
	{
		/// <summary>
		/// Only a click sets this, so ChosenCulture stays null after construction until the user
		/// picks a language.
		/// </summary>
		CultureInfo chosenCulture;
		/// <summary>
		/// This language is always added to the menu and is the last fallback when the current
		/// language matches no item.
		/// </summary>
		const string baseLanguage = "en";
		ILanguagesProvider languagesProvider;
		/// <summary>
		/// The same instance is passed to each RadioImageMenuItem created in AddLanguageMenuItem,
		/// so all sub-items share one radio controller.
		/// </summary>
		Eto.Forms.RadioMenuItem controllerRadio = new Eto.Forms.RadioMenuItem ();


		/// <summary>
		/// A null provider is replaced by DummyLanguagesProvider, so every later call on
		/// languagesProvider has a target.
		/// </summary>
		public LanguageMenuItem (ILanguagesProvider languagesProvider = null)
		{
			this.languagesProvider = languagesProvider;
			if (this.languagesProvider == null)
				this.languagesProvider = new DummyLanguagesProvider();
			string[] langs = this.languagesProvider.GetLanguages();
			string currLang = this.languagesProvider.GetCurrentLanguage();
			ResourceManager resManager = null;
			// Keys ignore case, so with languages {"it", "EN"} the base-language check below finds
			// "EN" and adds no second English item.
			Dictionary<string,RadioImageMenuItem> languageDic = new Dictionary<string, RadioImageMenuItem> (StringComparer.InvariantCultureIgnoreCase);
			foreach (string language in langs) {
				if (languageDic.ContainsKey (language))
					continue;
				AddLanguageMenuItem (resManager, languageDic, language);
			}
			// Impossible lasciare fuori dal menu la lingua inglese anche se non ci sono le risorse per quella lingua
			// (se così fosse devono essere le stringhe in inglese usate direttamente nel codice)
			// dato che inglese è la lingua base di quando faccio l'applicazione
			if (!languageDic.ContainsKey (baseLanguage))
				AddLanguageMenuItem (resManager, languageDic, baseLanguage);

			// la lingua corrente potrebbe non essere tra i linguaggi delle risorse
			// in tal caso scende a quella neutrale (es en-GB -> en)
			// se anche quella non si trova scende alla lingua base (in inglese)
			RadioImageMenuItem menuLangItem = null;
			// Fallback example: with items "it" and "en", current "it-IT" is not found directly,
			// is specific, and its parent "it" matches; current "ja-JP" matches neither itself nor
			// "ja", so "en" is checked.
			if (languageDic.ContainsKey (currLang))
				menuLangItem = languageDic [currLang];
			else {
				// new CultureInfo throws CultureNotFoundException for an unrecognised name.
				CultureInfo culture = new CultureInfo(currLang);
				if (!culture.IsNeutralCulture) {
					CultureInfo parentCulture = culture.Parent;
					if (parentCulture != null && languageDic.ContainsKey (parentCulture.Name))
						menuLangItem = languageDic [parentCulture.Name];
				}
				if (menuLangItem == null)
					menuLangItem = languageDic [baseLanguage]; // è almeno sicuro avere le risorse per questa lingua
			}	
			// The item is checked and the header copies its flag and name, but LanguageChanged is
			// not raised and ChosenCulture is not set.
			if (menuLangItem != null) {
				menuLangItem.Checked = true;
				this.Image =  menuLangItem.Image;
				this.Text = menuLangItem.Text;
			}
		}

		/// <summary>
		/// Creates one radio sub-item, registers it in languageDic under the given name and appends
		/// it to Items, so menu order follows call order.
		/// </summary>
		private void AddLanguageMenuItem(ResourceManager resManager, Dictionary<string, RadioImageMenuItem> languageDic, string language)
		{
			var culture = new CultureInfo (language);
			string ln = languagesProvider.GetNativeLanguageName(language);
			RadioImageMenuItem menuItem = new RadioImageMenuItem(controllerRadio);
			menuItem.Text = ln;
			menuItem.Tag = culture;
			menuItem.Click += menuItem_Click;
			// Languages without resources stay listed but disabled.
			menuItem.Enabled = languagesProvider.LanguageResourceExists(language);
			languageDic [language] = menuItem;
			// The flag is looked up from the invariant upper-case name, so "it" gives
			// "FlagLangIT"; a name with no matching case, such as "en-GB", leaves the item without
			// an image.
			string upperLang = language.ToUpper(CultureInfo.InvariantCulture);
			string imageName = "FlagLang" + upperLang;
			Eto.Drawing.Bitmap image = null;
			switch (imageName)
			{
			case "FlagLangEN":  image = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Resources.FlagLangEN.png", (System.Reflection.Assembly)null); break;
			case "FlagLangIT":  image = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Resources.FlagLangIT.png", (System.Reflection.Assembly)null); break;
			case "FlagLangES":  image = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Resources.FlagLangES.png", (System.Reflection.Assembly)null); break;
			case "FlagLangDE":  image = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Resources.FlagLangDE.png", (System.Reflection.Assembly)null); break;
			case "FlagLangPL":  image = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Resources.FlagLangPL.png", (System.Reflection.Assembly)null); break;
			case "FlagLangFR":  image = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Resources.FlagLangFR.png", (System.Reflection.Assembly)null); break;
			case "FlagLangRU":  image = Eto.Drawing.Bitmap.FromResource("BrameVel.EtoFormGui.Resources.FlagLangRU.png", (System.Reflection.Assembly)null); break;
			}
			if (image != null)
				menuItem.Image = image;
			this.Items.Add(menuItem);
		}

		void menuItem_Click(object sender, EventArgs e)
		{
			var menuLangItem = sender as RadioImageMenuItem;
			// The culture is stored before the event is raised, so LanguageChanged handlers read
			// the new ChosenCulture.
			this.chosenCulture = menuLangItem.Tag as CultureInfo;
			OnLanguageChanged ();
			this.Image =  menuLangItem.Image;
			this.Text = menuLangItem.Text;
			// The clicked item is checked and enabled even if its resources are missing; each
			// other item is unchecked and enabled only when the provider reports resources for its
			// culture name.
			foreach (RadioImageMenuItem mi in this.Items) {
				if (mi == menuLangItem) {
					mi.Checked = true;
					mi.Enabled = true;
				} else {
					mi.Checked = false;
					mi.Enabled = true;
					CultureInfo culture = mi.Tag as CultureInfo;
					if (culture != null) {
						mi.Enabled = languagesProvider.LanguageResourceExists (culture.Name);
					}
				}
			}
		}



		public CultureInfo ChosenCulture
		{
			get
			{
				return chosenCulture;
			}
		}

		public event EventHandler LanguageChanged;

		void OnLanguageChanged()
		{
			if (LanguageChanged != null)
				LanguageChanged (this, EventArgs.Empty);
		}
	}
}
