/*
 * Plain holder for descriptive project fields. Its setters store values as given, with no
 * validation, dirty tracking or change events.
 */
using System;

namespace GALDALOR.ZALRELIO.GearFaceloadDistribution.Win
{
	public class ProjectInfo
	{
		public ProjectInfo()
		{
		}
		/// <summary>
		/// Defaults to 0 until set.
		/// </summary>
		private int _Status;
		/// <summary>
		/// String fields start as empty strings, so reading them before any write returns "" rather
		/// than null.
		/// </summary>
		private string _Responsible = "";
		private string _Section = "";
		/// <summary>
		/// Defaults to the local time at which the instance is created, not to a fixed value.
		/// </summary>
		private DateTime _Date = DateTime.Now;
		private string _Reference = "";
		private string _Maker = "";
		private string _ProjectName = "";
		private string _Description = "";
		private string _Designation = "";
		public string Responsible 
		{
			get 
			{ 
				return _Responsible; 
			}
			set 
			{
				_Responsible = value;
			}
		}
		public string Section 
		{
			get 
			{ 
				return _Section; 
			}
			set 
			{
				_Section = value;
			}
		}
		public DateTime Date 
		{
			get 
			{ 
				return _Date; 
			}
			set 
			{
				_Date = value;
			}
		}
		public string Reference 
		{
			get 
			{ 
				return _Reference; 
			}
			set 
			{
				_Reference = value;
			}
		}
		public string Maker 
		{
			get 
			{ 
				return _Maker; 
			}
			set 
			{
				_Maker = value;
			}
		}
		public string ProjectName 
		{
			get 
			{ 
				return _ProjectName; 
			}
			set 
			{
				_ProjectName = value;
			}
		}
		public string Description 
		{
			get 
			{ 
				return _Description; 
			}
			set 
			{
				_Description = value;
			}
		}
		public int Status 
		{
			get 
			{ 
				return _Status; 
			}
			set 
			{
				_Status = value;
			}
		}
		public string Designation 
		{
			get 
			{ 
				return _Designation; 
			}
			set 
			{
				_Designation = value;
			}
		}
	}
}
