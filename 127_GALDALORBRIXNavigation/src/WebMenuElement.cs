/*
 * A web menu entry that adds URL, provider, target and resource key settings to MenuElement and is
 * serialized to XML under the webMenuElement type name. Its values move both ways between the
 * object and a DSNavigation.CMenuElement row: UpdateRowAttributes writes them into the row and
 * UpdateClassAttributes reads them back, and each calls the base class first. ValidateAttributes
 * runs the base checks, then checks each setting in a fixed order and stops at the first failure.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using GALDALOR.BRIX.Navigation.DS;

namespace GALDALOR.BRIX.Navigation
{
	[Serializable()]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://navigation.example/schema/Navigation", TypeName="webMenuElement")]
	public class WebMenuElement : MenuElement
	{
		/// <summary>
		/// String settings start empty, and Target starts as Unknown, until they are set or loaded
		/// from a row.
		/// </summary>
		private String	_iconUrl = String.Empty;
		private String	_infoUrl = String.Empty;
		private String	_provider = String.Empty;
		private TargetEnum	_target = TargetEnum.Unknown;
		private String	_targetUrl = String.Empty;
		private String	_url = String.Empty;
		private String	_explicitResourceKeys = String.Empty;
		private String	_implicitResourceKey = String.Empty;

		public WebMenuElement()
			: base()
		{
		}

		/// <summary>
		/// These element names set the XML layout, so renaming one changes the elements that
		/// existing files must contain in order to load.
		/// </summary>
		[XmlElement(ElementName="iconUrl")]
		public String IconUrl
		{
			get
			{
				return _iconUrl;
			}

			set
			{
				_iconUrl = value;
			}
		}

		[XmlElement(ElementName="infoUrl")]
		public String InfoUrl
		{
			get
			{
				return _infoUrl;
			}

			set
			{
				_infoUrl = value;
			}
		}

		[XmlElement(ElementName="provider")]
		public String Provider
		{
			get
			{
				return _provider;
			}

			set
			{
				_provider = value;
			}
		}

		[XmlElement(ElementName="target")]
		public TargetEnum Target
		{
			get
			{
				return _target;
			}

			set
			{
				_target = value;
			}
		}

		[XmlElement(ElementName="targetUrl")]
		public String TargetUrl
		{
			get
			{
				return _targetUrl;
			}

			set
			{
				_targetUrl = value;
			}
		}

		[XmlElement(ElementName="url")]
		public String Url
		{
			get
			{
				return _url;
			}

			set
			{
				_url = value;
			}
		}

		[XmlElement(ElementName="explicitResourceKeys")]
		public String ExplicitResourceKeys
		{
			get
			{
				return _explicitResourceKeys;
			}

			set
			{
				_explicitResourceKeys = value;
			}
		}

		[XmlElement(ElementName="implicitResourceKey")]
		public String ImplicitResourceKey
		{
			get
			{
				return _implicitResourceKey;
			}

			set
			{
				_implicitResourceKey = value;
			}
		}

		/// <summary>
		/// The first failing check returns false with its error, and later checks do not run, so
		/// one call reports at most one error. String checks pass the bounds 0 and 255 for the URL
		/// values, 0 and 40 for Provider, 0 and 50 for ExplicitResourceKeys and 0 and 20 for
		/// ImplicitResourceKey.
		/// </summary>
		protected override bool ValidateAttributes(string path, out ValidationError error)
		{
			if (!base.ValidateAttributes(path, out error))
				return false;
			else if (!Validation.ValidateString(this, path, "IconUrl", IconUrl, 0, 255, null, out error))
				return false;
			else if (!Validation.ValidateString(this, path, "InfoUrl", InfoUrl, 0, 255, null, out error))
				return false;
			else if (!Validation.ValidateString(this, path, "Provider", Provider, 0, 40, null, out error))
				return false;
			else if (!Validation.ValidateEnum(this, path, "Target", Target, typeof(TargetEnum), out error))
				return false;
			else if (!Validation.ValidateString(this, path, "TargetUrl", TargetUrl, 0, 255, null, out error))
				return false;
			else if (!Validation.ValidateString(this, path, "Url", Url, 0, 255, null, out error))
				return false;
			else if (!Validation.ValidateString(this, path, "ExplicitResourceKeys", ExplicitResourceKeys, 0, 50, null, out error))
				return false;
			else if (!Validation.ValidateString(this, path, "ImplicitResourceKey", ImplicitResourceKey, 0, 20, null, out error))
				return false;
			else
				return true;
		}

		internal override String GetRowType()
		{
			return "WebMenuElement";
		}

		// Class -> Row
		internal override void UpdateRowAttributes(DSNavigation.CMenuElement menuElementRow)
		{
			// Shared columns are written by the base class before the web-specific ones.
			base.UpdateRowAttributes(menuElementRow);

			// Avoid changes if possible as it increases row state (to modified)
			if (String.Compare(menuElementRow.mIconUrl, IconUrl) != 0)
				menuElementRow.mIconUrl = IconUrl;
			// String.Compare treats two nulls as equal and a null as less than any string, so a
			// null column compared with an empty property still counts as a difference and is
			// overwritten with the empty string.
			if (String.Compare(menuElementRow.mInfoUrl, InfoUrl) != 0)
				menuElementRow.mInfoUrl = InfoUrl;
			if (String.Compare(menuElementRow.mProvider, Provider) != 0)
				menuElementRow.mProvider = Provider;
			// Target is kept in the row as its int value; an enum member with value 2, for
			// example, is stored as 2.
			if (menuElementRow.mTarget != (int) Target)
				menuElementRow.mTarget = (int) Target;
			if (String.Compare(menuElementRow.mTargetUrl, TargetUrl) != 0)
				menuElementRow.mTargetUrl = TargetUrl;
			if (String.Compare(menuElementRow.mUrl, Url) != 0)
				menuElementRow.mUrl = Url;
			if (String.Compare(menuElementRow.mExplicitResourceKeys, ExplicitResourceKeys) != 0)
				menuElementRow.mExplicitResourceKeys = ExplicitResourceKeys;
			if (String.Compare(menuElementRow.mImplicitResourceKey, ImplicitResourceKey) != 0)
				menuElementRow.mImplicitResourceKey = ImplicitResourceKey;
		}

		// Row -> Class
		internal override void UpdateClassAttributes(DSNavigation.CMenuElement menuElementRow)
		{
			// Shared values are read by the base class before the web-specific ones.
			base.UpdateClassAttributes (menuElementRow);

			IconUrl = menuElementRow.mIconUrl;
			InfoUrl = menuElementRow.mInfoUrl;
			Provider = menuElementRow.mProvider;
			// The int from the row is cast without a range check, so a number outside TargetEnum
			// still becomes a Target value; ValidateEnum in ValidateAttributes is the shown check
			// applied to it.
			Target = (TargetEnum) menuElementRow.mTarget;
			TargetUrl = menuElementRow.mTargetUrl;
			Url = menuElementRow.mUrl;
			ExplicitResourceKeys = menuElementRow.mExplicitResourceKeys;
			ImplicitResourceKey = menuElementRow.mImplicitResourceKey;
		}
	}
}
