/*
 * Keeps a bindable list of crawl option rows, each pairing a display name with a value, and holds
 * the view it was created for. Rows raise PropertyChanging before and PropertyChanged after each
 * set of PropertyName or Value, so bound grids can refresh. ValueText turns bool and
 * HttpAuthenticationUsage values into localized text. Rows compare equal by display name, ignoring
 * case, so Contains or IndexOf on CrawlOptions match by name.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

using BrameVel.Spider;

using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Controls
{
	#region CrawlOptionsController
	public class CrawlOptionsController
	{
		#region Declarations
		ICrawlOptionsView view;
		BindingList<CrawlOptionsRow> crawlOptions = new BindingList<CrawlOptionsRow>();
		#endregion

		#region Constructors
		public CrawlOptionsController(ICrawlOptionsView view)
		{
			this.view = view;
		}
		#endregion

		#region Public
		public BindingList<CrawlOptionsRow> CrawlOptions { get { return this.crawlOptions; } }
		#endregion

		#region CrawlOptionsRow
		public class CrawlOptionsRow : INotifyPropertyChanging, INotifyPropertyChanged
		{
			#region Initializations
			/// <summary>
			/// The names sent in change notifications are computed once, during static
			/// initialization. Each comes from passing ExtractPropertyName a lambda that refers to
			/// the property through a null dummy.
			/// </summary>
			static readonly string propertyNameStr = InitPropertyName();
			static readonly string propertyValueStr = InitPropertyValue();

			private string propertyName;
			private Func<string> propertyNameGetter;
			private object value;

			private static string InitPropertyName()
			{
				CrawlOptionsRow dummy = null;
				return dummy.ExtractPropertyName<string>(() => dummy.PropertyName);
			}

			private static string InitPropertyValue()
			{
				CrawlOptionsRow dummy = null;
				return dummy.ExtractPropertyName<object>(() => dummy.Value);
			}
			#endregion

			#region Public events
			public event PropertyChangedEventHandler PropertyChanged;
			
			private void OnPropertyChanged(PropertyChangedEventArgs e)
			{ 
				PropertyChangedEventHandler handler = this.PropertyChanged;
				if (handler != null)
					handler(this, e);
			}

			public event PropertyChangingEventHandler PropertyChanging;
			private void OnPropertyChanging(PropertyChangingEventArgs e)
			{
				PropertyChangingEventHandler handler = this.PropertyChanging;
				if (handler != null)
					handler(this, e);
			}
			#endregion

			public string PropertyName 
			{
				get
				{
					// A getter set through SetPropertyNameFunction takes precedence over the
					// stored name. Setting PropertyName still raises events and stores the value,
					// but reads keep returning the getter's result, and Equals and GetHashCode see
					// that result too.
					if (this.propertyNameGetter == null)
						return this.propertyName;
					else
						return this.propertyNameGetter();
				}
				set
				{
					this.OnPropertyChanging(new PropertyChangingEventArgs(CrawlOptionsRow.propertyNameStr));
					this.propertyName = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(CrawlOptionsRow.propertyNameStr));
				}
			}
			/// <summary>
			/// Setting the getter raises no change notification.
			/// </summary>
			public void SetPropertyNameFunction(Func<string> getter)
			{
				this.propertyNameGetter = getter;
			}

			[Browsable(false)]
			public object Value
			{
				get { return this.value; }
				set
				{
					string propertyValueName = CrawlOptionsRow.propertyValueStr;
					this.OnPropertyChanging(new PropertyChangingEventArgs(propertyValueName));
					this.value = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs(propertyValueName));
				}
			}
			[Browsable(false)]
			public string FormattingString { get; set; }
			public string ValueText
			{
				get
				{
					if (this.value == null)
						return null;
					// Types are matched exactly. Null gives null, a boxed bool or
					// HttpAuthenticationUsage gets localized text, and every other value uses
					// ToString.
					Type type = this.value.GetType();
					if (type == typeof(bool))
						return ((bool)this.value) ? Strings.Yes : Strings.No;
					else if (type == typeof(HttpAuthenticationUsage))
						return GetTextualHttpAuthenticationUsage((HttpAuthenticationUsage)this.value);
					else
						return this.value.ToString();
				}
			}

			public override bool Equals(object obj)
			{
				CrawlOptionsRow cr = obj as CrawlOptionsRow;
				if (cr == null)
					return false;

				// Two rows whose names are both null also compare equal, because string.Compare
				// treats two nulls as equal.
				return (string.Compare(this.PropertyName, cr.PropertyName, StringComparison.InvariantCultureIgnoreCase) == 0);
			}

			/// <summary>
			/// The hash ignores case under the invariant culture, matching Equals.
			/// </summary>
			public override int GetHashCode()
			{
				if(this.PropertyName != null)
					return StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.PropertyName);

				return base.GetHashCode();
			}

			public static string GetTextualHttpAuthenticationUsage(HttpAuthenticationUsage authUsage)
			{
				switch(authUsage)
				{
					case HttpAuthenticationUsage.None:
						return Strings.HttpAuthenticationUsageNone;
					case HttpAuthenticationUsage.CurrentUser:
						return Strings.HttpAuthenticationUsageCurrentUser;
					case HttpAuthenticationUsage.Specify:
						return Strings.HttpAuthenticationUsageSpecify;
					default:
						// Values other than the three named members fall back to the enum's
						// ToString; for an undefined number, that is its digits.
						return authUsage.ToString();
				}
			}
		}
		#endregion
	}
	#endregion
}
