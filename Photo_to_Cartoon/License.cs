/*
 * Keeps the trial and licence state in a "Status" value under HKCU\Software\company\product\first
 * version character. A value of zero or more counts trial runs, and -1 marks a licence. CheckTrial
 * allows a run while the count is below the limit, AddTrial increments it, CheckLicense detects
 * -1, and CheckCode writes -1 once all three codes match. Key1 to Key3 must be set before
 * CheckCode is called.
 */
using Microsoft.Win32;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace License {
	public class License {
		public static int Trials;
		public static bool Licensed;
		public static int Key1, Key2, Key3;
		public static string CompanyName, ProductName;

		public License() {
		}

		public static bool CheckTrial(int MaxTrials) {
			RegistryKey regKey;

			regKey=Registry.CurrentUser.OpenSubKey("Software",true);
			regKey=regKey.CreateSubKey(Application.CompanyName);
			regKey=regKey.CreateSubKey(Application.ProductName);
			regKey=regKey.CreateSubKey(Application.ProductVersion.Substring(0, 1)); // major version is enough
			int status=(int) regKey.GetValue("Status", 0);

			// With MaxTrials 10, counts 0 to 9 pass and 10 fails. A licensed status of -1 also
			// fails, so CheckLicense has to be consulted separately.
			if(status >= 0 && status < MaxTrials) {
				Licensed=false;
				Trials=status;
				return true;
			} else {
				return false;
			}
		}

		public static void AddTrial() {
			RegistryKey regKey;

			regKey=Registry.CurrentUser.OpenSubKey("Software",true);
			regKey=regKey.CreateSubKey(Application.CompanyName);
			regKey=regKey.CreateSubKey(Application.ProductName);
			regKey=regKey.CreateSubKey(Application.ProductVersion.Substring(0, 1)); // major version is enough
			int status=(int) regKey.GetValue("Status", 0);

			// A licensed status of -1 is left unchanged.
			if(status>=0) {
				status++; Trials++;
				regKey.SetValue("Status", status);
			}
		}

		public static bool CheckLicense() {
			RegistryKey regKey;
      
      regKey=Registry.CurrentUser.OpenSubKey("Software",true);
			regKey=regKey.CreateSubKey(Application.CompanyName);
			regKey=regKey.CreateSubKey(Application.ProductName);
			regKey=regKey.CreateSubKey(Application.ProductVersion.Substring(0,1));
			int status=(int) regKey.GetValue("Status", 0);

			if(status==-1) {
				Licensed=true; Trials=0;
				return true;
			} else {
				return false;
			}
		}

		public static bool CheckCode(string str1, string str2, string str3) {
			if(!Regex.IsMatch(str1, @"(\d{4})")) return false;
			if(!Regex.IsMatch(str2, @"(\d{4})")) return false;
			if(!Regex.IsMatch(str3, @"(\d{4})")) return false;

			int key1, key2, key3;
			// Each part must parse as an int.
			if(!int.TryParse(str1, out key1)) return false;
			if(!int.TryParse(str2, out key2)) return false;
			if(!int.TryParse(str3, out key3)) return false;

			// Each part's remainder modulo its key must equal 57.
			if(key1%Key1==57 && key2%Key2==57 && key3%Key3==57) {
				RegistryKey regKey;
				regKey=Registry.CurrentUser.OpenSubKey("Software",true);
				regKey=regKey.CreateSubKey(Application.CompanyName);
				regKey=regKey.CreateSubKey(Application.ProductName);
				regKey=regKey.CreateSubKey(Application.ProductVersion.Substring(0,1));
				regKey.SetValue("Status", -1);
				return true;
			} else {
				return false;
			}
		}
	}
}
