/*
 * A Windows menu entry that adds CLR type, configuration text, icon key, offline action and tool
 * type settings to MenuElement and is serialized to XML as winMenuElement. It follows the same
 * pattern as the web element. Validation runs after the base checks and stops at the first
 * failure. Values are copied into and out of a DSNavigation.CMenuElement row, with the base class
 * handled first.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using GALDALOR.BRIX.Navigation.DS;

namespace GALDALOR.BRIX.Navigation
{
	[Serializable()]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://navigation.example/schema/Navigation", TypeName="winMenuElement")]
	public class WinMenuElement : MenuElement
	{
		private String	_clrType = String.Empty;
		private String	_config = String.Empty;
		private String	_iconKey = String.Empty;
		/// <summary>
		/// OfflineAction defaults to Hidden, while ToolType starts as Unknown.
		/// </summary>
		private OfflineActionEnum	_offlineAction = OfflineActionEnum.Hidden;
		private ToolTypeEnum	_toolType = ToolTypeEnum.Unknown;

		public WinMenuElement() :
			base()
		{
		}

		[XmlElement(ElementName="clrType")]
		public String CLRType
		{
			get
			{
				return _clrType;
			}

			set
			{
				_clrType = value;
			}
		}

		[XmlElement(ElementName="config")]
		public String Config
		{
			get
			{
				return _config;
			}

			set
			{
				_config = value;
			}
		}

		[XmlElement(ElementName="iconKey")]
		public String IconKey
		{
			get
			{
				return _iconKey;
			}

			set
			{
				_iconKey = value;
			}
		}

		[XmlElement(ElementName="offlineAction")]
		public OfflineActionEnum OfflineAction
		{
			get
			{
				return _offlineAction;
			}

			set
			{
				_offlineAction = value;
			}
		}

		[XmlElement(ElementName="toolType")]
		public ToolTypeEnum ToolType
		{
			get
			{
				return _toolType;
			}

			set
			{
				_toolType = value;
			}
		}

		// Validation
		protected override bool ValidateAttributes(string path, out ValidationError error)
		{
			// The base checks run first, and the first failure returns its error. Bounds are 0 and
			// 255 for CLRType and IconKey and 0 and 4095 for Config, and both enum values are
			// checked against their own enum types.
			if (!base.ValidateAttributes(path, out error))
				return false;
			else if (!Validation.ValidateString(this, path, "CLRType", CLRType, 0, 255, null, out error))
				return false;
			else if (!Validation.ValidateString(this, path, "Config", Config, 0, 4095, null, out error))
				return false;
			else if (!Validation.ValidateString(this, path, "IconKey", IconKey, 0, 255, null, out error))
				return false;
			else if (!Validation.ValidateEnum(this, path, "OfflineAction", OfflineAction, typeof(OfflineActionEnum), out error))
				return false;
			else if (!Validation.ValidateEnum(this, path, "ToolType", ToolType, typeof(ToolTypeEnum), out error))
				return false;
			else
				return true;
		}

		internal override String GetRowType()
		{
			return "WinMenuElement";
		}

		// Class -> Row
		internal override void UpdateRowAttributes(DSNavigation.CMenuElement menuElementRow)
		{
			// Shared columns are written by the base class before the Windows-specific ones.
			base.UpdateRowAttributes(menuElementRow);

			// Avoid changes if possible as it increases row state (to modified)
			if (String.Compare(menuElementRow.mCLRType, CLRType) != 0)
				menuElementRow.mCLRType = CLRType;
			if (String.Compare(menuElementRow.mConfig, Config) != 0)
				menuElementRow.mConfig = Config;
			if (String.Compare(menuElementRow.mIconKey, IconKey) != 0)
				menuElementRow.mIconKey = IconKey;
			// Enum values are stored and compared as ints, so a value that has not changed leaves
			// the row state as it was.
			if (menuElementRow.mOfflineAction != (int) OfflineAction)
				menuElementRow.mOfflineAction = (int) OfflineAction;
			if (menuElementRow.mToolType != (int) ToolType)
				menuElementRow.mToolType = (int) ToolType;
		}

		// Row -> Class
		internal override void UpdateClassAttributes(DSNavigation.CMenuElement menuElementRow)
		{
			// Shared values are read by the base class before the Windows-specific ones.
			base.UpdateClassAttributes(menuElementRow);

			CLRType = menuElementRow.mCLRType;
			Config = menuElementRow.mConfig;
			IconKey = menuElementRow.mIconKey;
			// Both enums are cast back from int without a range check, and ValidateEnum in
			// ValidateAttributes is where their values are checked.
			OfflineAction = (OfflineActionEnum) menuElementRow.mOfflineAction;
			ToolType = (ToolTypeEnum) menuElementRow.mToolType;
		}
	}
}
