/*
 * Backs a two-panel file manager. Each panel's current folder is kept as a path string. The class
 * fills a ListView with that folder's subfolders and files, runs the folder and file operations
 * the panels ask for, and answers with messages and prompts. At the top a panel shows a device
 * list of internal storage and the flash cards found through the platform's search calls. The
 * paths shown to the user ("INTERNAL\...", card names) are translated to and from the ".\..."
 * paths used for IO. Listings pass through the attribute filters, are sorted with NumericComparer,
 * and each file's small shell icon is appended to baseLst, whose indices the list items use.
 * InitView must run for a panel before it can navigate, since it sets the panel to the device list
 * and refills the card list that path translation and filtering read.
 */
using System;
using System.Net;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections;
namespace WellaNo
{
	public class Commander
	{
		/// <summary>
		/// Four flags for files, read by Filter_Files in this order: archive, hidden, system,
		/// readonly. A true flag lets items with that attribute through, and a false flag hides
		/// them.
		/// </summary>
		private bool[] vwFiles;
		/// <summary>
		/// The same four flags as vwFiles, applied to folders by Filter_Dirs.
		/// </summary>
		private bool[] vwDirs;
		/// <summary>
		/// Host name taken once at construction. A panel whose current directory equals it is
		/// showing the device list, and several methods return early or branch on that.
		/// </summary>
		private string deviceName;
		/// <summary>
		/// When true, folder rows in Details view get a recursive size, which walks the whole
		/// subtree of every listed folder.
		/// </summary>
		public bool dirSize;
		/// <summary>
		/// When false, file rows show the name without extension. The Tag still holds the full
		/// name, so lookups are unaffected.
		/// </summary>
		public bool fileExtention;

		#region WIN32 API
		/// <summary>
		/// Two 32-bit halves of a file time, laid out to match the native find data.
		/// </summary>
		private struct FileTime
		{
			public int dwLowDateTime;
			public int dwHighDateTime;
		}
		/// <summary>
		/// Receives one result of the flash-card search. Only cFileName is read, marshalled as an
		/// inline string of at most 32 characters.
		/// </summary>
		private struct WIN32_FIND_DATA
		{
			public int dwFileAttributes;
			public Commander.FileTime ftCreationTime;
			public Commander.FileTime ftLastAccessTime;
			public Commander.FileTime ftLastWriteTime;
			public int nFileSizeHigh;
			public int nFileSizeLow;
			public int dwOID;
			[ MarshalAs( UnmanagedType.ByValTStr, SizeConst=32 )]
			public string cFileName;
		}
		/// <summary>
		/// Sequential layout so SHGetFileInfo can fill it in place. The listing code reads only
		/// hIcon.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct SHFILEINFO
		{
			public IntPtr hIcon;
			public IntPtr iIcon;
			public uint dwAttributes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
			public string szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=80)]
			public string szTypeName;
		};
		/// <summary>
		/// Imports from coredll.dll. With SHGFI_ICON | SHGFI_SMALLICON, SHGetFileInfo places a
		/// small icon handle for the given path in hIcon.
		/// </summary>
		private class Win32
		{
			public const uint SHGFI_ICON = 0x000000100;     // get icon
			public const uint SHGFI_LARGEICON = 0x000000000;     // get large icon
			public const uint SHGFI_SMALLICON = 0x000000001;     // get small icon
			[DllImport("coredll.dll")]
			public static extern IntPtr SHGetFileInfo(string pszPath,uint dwFileAttributes,ref Commander.SHFILEINFO psfi,uint cbSizeFileInfo,uint uFlags);
			// The icon that SHGetFileInfo gives belongs to the caller. An image list keeps its own
			// copy, so the icon is destroyed once it is added.
			[DllImport("coredll.dll")]
			public static extern bool DestroyIcon(IntPtr hIcon);
		}
		/// <summary>
		/// Continues a search started by FindFirstFlashCard, using the handle it returned, and
		/// fills wfd with the next card.
		/// </summary>
		[DllImport("note_prj.dll")]
		static extern bool FindNextFlashCard(IntPtr hFlashCard, out Commander.WIN32_FIND_DATA wfd);
		/// <summary>
		/// Starts the flash-card search, fills wfd with the first card and returns the handle that
		/// FindNextFlashCard needs.
		/// </summary>
		[DllImport("note_prj.dll")]
		static extern IntPtr FindFirstFlashCard(out Commander.WIN32_FIND_DATA wfd);
		#endregion

		/// <summary>
		/// Each holds the panel's IO path. It is the device name at the device list, "." for the
		/// root of internal storage, or ".\Folder\..." below it, such as ".\CARD" for a card root.
		/// Both start empty until InitView or a navigation call sets them.
		/// </summary>
		private string currentDirectory_Left, currentDirectory_Right;

		public string DeviceName
		{
			get
			{
				return deviceName;
			}
		}

		/// <summary>
		/// Upper-cased names of the cards found by the last FindFlashDrives run. Path translation,
		/// folder filtering and the device list all read it.
		/// </summary>
		private ArrayList flashDrive = new ArrayList();
		public ArrayList FlashDrives
		{
			get
			{
				return flashDrive;
			}
		}

		/// <summary>
		/// Returns the live array, so writes through it change the filter that listings use.
		/// </summary>
		public bool[] vwDirFilter
		{
			get
			{
				return vwDirs;
			}
		}
		/// <summary>
		/// Returns the live array, so writes through it change the filter that listings use.
		/// </summary>
		public bool[] vwFileFilter
		{
			get
			{
				return vwFiles;
			}
		}

		/// <summary>
		/// Reassigned to baseLst before each listing, so icons are appended to baseLst itself
		/// rather than to a separate list.
		/// </summary>
		private ImageList imgLst=new ImageList();
		/// <summary>
		/// Indices 0, 1 and 2 are used for card rows, the INTERNAL row and ".." rows. Every listing
		/// appends further icons after them.
		/// </summary>
		public ImageList baseLst = new ImageList();

		#region Managing Commander 
		/// <summary>
		/// Starts both panels with an empty path. Archive and readonly items are shown, while
		/// hidden and system items are hidden.
		/// </summary>
		public Commander()
		{
			currentDirectory_Left="";
			currentDirectory_Right="";
			vwFiles=new bool[4];
			vwFiles[1]=vwFiles[2]=false;
			vwFiles[0]=vwFiles[3]=true;
			vwDirs=new bool[4];
			vwDirs[1]=vwDirs[2]=false;
			vwDirs[0]=vwDirs[3]=true;
			dirSize=false;
			fileExtention=true;
			deviceName=Dns.GetHostName();
		}
		/// <summary>
		/// Конструктор копии
		/// </summary>
		/// <param name="comm">параметры, сохраняемые в копии</param>
		public Commander(Commander comm)
		{
			// Copies the panel paths and settings. The filter arrays are copied element by
			// element, so changing the copy's filters leaves the source untouched. The image lists
			// are not copied: the copy starts with its own empty ones from the field initialisers.
			currentDirectory_Left=comm.currentDirectory_Left;
			currentDirectory_Right=comm.currentDirectory_Right;
			this.vwFiles=new bool[comm.vwFiles.Length];
			this.vwDirs=new bool[comm.vwDirs.Length];
			// One loop fills both arrays by the length of vwFiles, which relies on both arrays
			// having the same length (four, as set by the other constructor).
			for(short i=0;i<this.vwFiles.Length;i++)
			{
				this.vwFiles[i]=comm.vwFiles[i];
				this.vwDirs[i]=comm.vwDirs[i];
			}
			dirSize=comm.dirSize;
			fileExtention=comm.fileExtention;
			deviceName=comm.deviceName;
			// A new ArrayList holding the same name strings, so refreshing the copy's cards leaves
			// the source list as it was.
			flashDrive=new ArrayList(comm.flashDrive);
		}
		#endregion

		/// <summary>
		/// Rebuilds flashDrive from scratch. The first call's result is checked on its own, then
		/// each further call adds one name. The loop stops when a result has no name, or after
		/// adding the result of a call that returned false.
		/// </summary>
		private  void FindFlashDrives()
		{
			flashDrive.Clear();

			Commander.WIN32_FIND_DATA wfd = new Commander.WIN32_FIND_DATA( );
			IntPtr	hFlashCard	= FindFirstFlashCard( out wfd );
			bool res=true;

			if ( wfd.cFileName != "" )
			{
				// Names are stored upper-cased so they match the ToUpper()ed paths and tags they
				// are compared with elsewhere.
				flashDrive.Add(wfd.cFileName.ToUpper());
				while ( res)
				{
					// A fresh struct for each call, so a call that fills nothing leaves an empty
					// name rather than the previous card's.
					wfd = new Commander.WIN32_FIND_DATA( );
					res	= FindNextFlashCard( hFlashCard, out wfd );
					if (wfd.cFileName=="") break;
					flashDrive.Add(wfd.cFileName.ToUpper());
				}
			}
		}

		/// <summary>
		/// Устанавливает фильтр для отображения директорий и файлов
		/// </summary>
		public void InitFilter(bool[] f,bool[] d,bool ds,bool fe)
		{
			// Copies into the existing arrays by the length of f. An f longer than four, or a d
			// shorter than f, throws IndexOutOfRangeException. Entries beyond f's length keep
			// their old values.
			for(short i=0;i<f.Length;i++)
			{
				vwFiles[i]=f[i];
				vwDirs[i]=d[i];
			}
			dirSize=ds;
			fileExtention=fe;
		}
		#region Get size Files and Dir
		/// <summary>
		/// Возвращает размер обрабатываемого объекта в байтах
		/// </summary>
		/// <param name="size">размер объекта в байтах</param>
		/// <returns>Размер обрабатываемого объекта</returns>
		public string GetSize(long size)
		{
			// Divides by 1024 until the value is below 1, then steps back one unit. For example,
			// 1536 becomes 1.5 and then about 0.0015 with k=2; multiplying by 1024 and
			// decrementing k gives "1.5Kb". Units above Gb fall through to the default and are
			// labelled "b".
			float tSize=Convert.ToSingle(size);
			byte k=0;
			string str="";
			while(tSize>=1)
			{
				tSize/=1024;
				k++;
			}
			tSize*=1024;
			// With size 0 the loop never runs, so k is 0 and the decrement wraps the byte to 255.
			// That falls to the default branch and gives "0.0b".
			k--;
			switch (k)
			{
				case 0: str=tSize.ToString("0.0")+"b";break;
				case 1: str=tSize.ToString("0.0")+"Kb";break;
				case 2: str=tSize.ToString("0.0")+"Mb";break;
				case 3: str=tSize.ToString("0.0")+"Gb";break;
				default: return tSize.ToString("0.0")+"b";
			}
			return str;
		}
		/// <summary>
		/// Возвращает размер файла в байтах
		/// </summary>
		/// <param name="fileName">полный путь к файлу</param>
		/// <returns>Размер файла</returns>
		public string GetFileSize(string fileName)
		{
			// Uses the same scaling as GetSize, applied to the file length. For example, 1023
			// bytes divides once to about 0.999, k becomes 1, then steps back to 1023 and k 0,
			// giving "1023.0b".
			FileInfo fi=new FileInfo(fileName);
			float size=Convert.ToSingle(fi.Length);
			byte k=0;
			string str="";
			while(size>=1)
			{
				size/=1024;
				k++;
			}
			size*=1024;
			k--;
			switch (k)
			{
				case 0: str=size.ToString("0.0")+"b";break;
				case 1: str=size.ToString("0.0")+"Kb";break;
				case 2: str=size.ToString("0.0")+"Mb";break;
				case 3: str=size.ToString("0.0")+"Gb";break;
				default: return size.ToString("0.0")+"b";
			}
			return str;
		}
		/// <summary>
		/// Возвращает размер списка объектов в байтах
		/// </summary>
		/// <param name="obj">Список объектов</param>
		/// <returns>Суммарный размер объектов в списке</returns>
		public long GetObjectsSize(ArrayList obj)
		{
			// Each path counts as a file when a file with that name exists, and otherwise as a
			// folder that is summed recursively. A path that is neither makes GetDirectorySize's
			// GetFiles throw, and the exception reaches the caller.
			FileInfo fi;
			DirectoryInfo di;
			long size=0;
			foreach(string str in obj)
			{
				fi=new FileInfo(str);
				di=new DirectoryInfo(str);
				if (fi.Exists)
				{
					size+=fi.Length;
				}
				else
				{
					size+=GetDirectorySize(di.FullName);
				}
			}
			return size;
		}	
		#endregion

		#region Info about folders and files
		/// <summary>
		/// Возвращает аттрибуты для файла
		/// </summary>
		/// <param name="fileName">Полное имя файла</param>
		/// <returns>Аттрибуты файла</returns>
		public FileAttributes GetFileAttributes(string fileName)
		{
			// Filter_Dirs and Filter_Files call this for folders as well as files, with paths
			// built as folder + "\" + name.
			FileInfo file=new FileInfo(fileName);
			return file.Attributes;
		}
		/// <summary>
		/// Возвращает информацию о файле
		/// </summary>
		/// <param name="fileName">полный путь к файлу</param>
		/// <returns>Информация о файле, где [0]-аттрибуты, [1]-дата создания, [2]-дата последнего доступа, [3]-дата последней записи, [4]-размер, [5]-имя</returns>
		public string[] GetFileInfo(string fileName)
		{
			FileInfo file=new FileInfo(fileName);
			string[] str=new string[6];
			str[0]=file.Attributes.ToString();
			str[1]=file.CreationTime.ToShortDateString();
			str[2]=file.LastAccessTime.ToShortDateString();
			str[3]=file.LastWriteTime.ToShortDateString();
			// Gives the exact byte count followed by the scaled form, for example "1536b [1.5Kb]".
			str[4]=file.Length.ToString()+"b ["+GetFileSize(fileName)+"]";
			str[5]=file.Name;
			return str;
		}
		/// <summary>
		/// Возвращает информацию о директории
		/// </summary>
		/// <param name="dirName">полный путь к директории</param>
		/// <returns>Информация о директории, где [0]-аттрибуты, [1]-дата создания, [2]-дата последнего доступа, [3]-дата последней записи, [4]-имя, [5]-размер, [6]-содержимое</returns>
		public string[] GetDirectoryInfo(string dirName)
		{
			DirectoryInfo dir=new DirectoryInfo(dirName);
			string[] str=new string[7];
			str[0]=dir.Attributes.ToString();
			str[1]=dir.CreationTime.ToShortDateString();
			str[2]=dir.LastAccessTime.ToShortDateString();
			str[3]=dir.LastWriteTime.ToShortDateString();
			str[4]=dir.Name;
			// Counters are shorts and are incremented unchecked, so past 32767 items they wrap to
			// negative values.
			short dircount=0, filecount=0;
			// Walks the tree twice: once here to count folders and files and sum the bytes, and
			// once more inside GetDirectorySize_String for the scaled text.
			str[5]=this.GetDirectorySize(dirName,ref dircount, ref filecount).ToString()+"b ["+GetDirectorySize_String(dirName)+"]";
			str[6]="Folders:"+dircount.ToString()+"; Files:"+filecount.ToString();
			return str;
		}
		/// <summary>
		/// Возвращает размер директории в байтах
		/// </summary>
		/// <param name="dirName">Полное имя директории</param>
		/// <returns>Размер директории</returns>
		private long GetDirectorySize(string dirName)
		{
			// Adds the lengths of the files directly inside dirName, then recurses into each
			// subfolder. An access error anywhere in the tree propagates to the caller.
			DirectoryInfo di=new DirectoryInfo(dirName);
			long size=0;
			foreach(FileInfo fi in di.GetFiles())
			{
				size+=fi.Length;
			}
			foreach(DirectoryInfo dir in di.GetDirectories())
			{
				size+=GetDirectorySize(dir.FullName);
			}
			return size;
		}
		/// <summary>
		/// Same walk as the single-argument overload, but it also counts every file and subfolder
		/// at any depth, not including dirName itself. A folder with two files and one subfolder
		/// holding one file ends with dircount 1 and filecount 3.
		/// </summary>
		private long GetDirectorySize(string dirName,ref short dircount, ref short filecount)
		{
			DirectoryInfo di=new DirectoryInfo(dirName);
			long size=0;
			foreach(FileInfo fi in di.GetFiles())
			{
				size+=fi.Length;
				filecount++;
			}
			foreach(DirectoryInfo dir in di.GetDirectories())
			{
				dircount++;
				size+=GetDirectorySize(dir.FullName, ref dircount, ref filecount);
			}
			return size;
		}
		/// <summary>
		/// Возвращает размер директории в строковом представлении
		/// </summary>
		/// <param name="dirName">Полное имя директории</param>
		/// <returns>Размер директории</returns>
		private string GetDirectorySize_String(string dirName)
		{
			// Applies GetSize's scaling to the recursive folder size.
			float tSize=Convert.ToSingle(GetDirectorySize(dirName));
			byte k=0;
			string str="";
			while(tSize>=1)
			{
				tSize/=1024;
				k++;
			}
			tSize*=1024;
			k--;
			switch (k)
			{
				case 0: str=tSize.ToString("0.0")+"b";break;
				case 1: str=tSize.ToString("0.0")+"Kb";break;
				case 2: str=tSize.ToString("0.0")+"Mb";break;
				case 3: str=tSize.ToString("0.0")+"Gb";break;
				default: return tSize.ToString("0.0")+"b";
			}
			return str;
		}		
		/// <summary>
		/// Возвращает строковый путь директории
		/// </summary>
		/// <param name="left">Флаг, показывающий в какой панели находится объект</param>
		/// <returns>Строковый путь директории</returns>
		public string GetFullRoot(bool left)
		{
			string str="";
			string curr="";

			if (left) {curr=currentDirectory_Left;}
			else curr=currentDirectory_Right;

			// At the device list the device name is returned unchanged.
			if (curr==Dns.GetHostName()) return curr;

			// A card path has the upper-cased card name right after the leading ".\", at index 2.
			// ".\CARD\Docs" comes back as "CARD\Docs". Only the first occurrence of the name is
			// checked.
			for(short i=0;i<flashDrive.Count;i++)
			{
				if (curr.ToUpper().IndexOf(((string)flashDrive[i]))==2)
					return curr.Remove(0,2);
			} 
			// Internal paths swap the leading "." for "INTERNAL": "." becomes "INTERNAL" and
			// ".\Docs" becomes "INTERNAL\Docs". ChooseDirectory then shows ".\" plus this result
			// as the address.
			if (curr!="."){
				str="INTERNAL"+curr.Substring(1);
			}
			else str="INTERNAL";
			return str;
		}
		/// <summary>
		/// Same translation as GetFullRoot(bool), applied to a given path instead of a panel's
		/// current directory.
		/// </summary>
		public string GetFullRoot(string path)
		{
			if (path==Dns.GetHostName()) return path;

			for(short i=0;i<flashDrive.Count;i++)
			{
				if (path.ToUpper().IndexOf(((string)flashDrive[i]))==2)
					return path.Remove(0,2);
			} 
			if (path!="."){
				path="INTERNAL"+path.Substring(1);
			}
			else path="INTERNAL";
			return path;
		}

		/// <summary>
		/// Returns the panel's raw IO path, without the display translation of GetFullRoot.
		/// </summary>
		public string GetFullDiscRoot(bool left)
		{
			string str="";
			if (left) str=currentDirectory_Left;
			else str=currentDirectory_Right;
			return str;

				
		}
		/// <summary>
		/// Возвращает полный путь объекта
		/// </summary>
		/// <param name="fp">Файловый путь - файл проводника</param>
		/// <returns>Полный путь объекта</returns>
		public string GetFullIOPath(string fp)
		{
			// Compared in upper case; the path is built from the names' own case.
			string up=fp.ToUpper();
			string str="";
			// Reverses the address built by ChooseDirectory: ".\INTERNAL" becomes ".", and
			// ".\INTERNAL\Docs" becomes "." + fp.Substring(10), that is ".\Docs". 10 is the length
			// of ".\INTERNAL".
			if (up.IndexOf(".\\INTERNAL")==0)
			{
				if (up==".\\INTERNAL") str="."; else str="."+fp.Substring(10);
				return str;
			}
			else
			{
				// A path that begins with a card name, with no ".\" before it, gets that prefix:
				// "CARD\Docs" becomes ".\CARD\Docs".
				foreach(string st in flashDrive)
				{
					if (up.IndexOf(st)==0) return ".\\"+fp;
				}
				// A plain "." and the device name stand for the device list, so they map to the
				// upper-cased device name.
				if (up=="." || up==deviceName.ToUpper()) str=deviceName.ToUpper(); else str=fp;
				return str;
			}
		}
		/// <summary>
		/// Works like GetFullIOPath, but the input has no ".\\" prefix. 8 is the length of
		/// "INTERNAL", so "INTERNAL\\X" becomes ".\\X". Compared in upper case; the path keeps
		/// the names' own case.
		/// </summary>
		public string GetFullIOPath2(string fp)
		{
			string up=fp.ToUpper();
			string str=fp;
			if (up.IndexOf("INTERNAL")==0)
			{
				// For example "INTERNAL\Docs" becomes "." + "\Docs". Copy and move use this to
				// turn a display path for the destination into an IO path.
				if (up=="INTERNAL") str="."; else str="."+fp.Substring(8);
				return str;
			}
			else
			{
				// Card paths gain the ".\" prefix, and anything else is returned unchanged.
				foreach(string st in flashDrive)
				{
					if (up.IndexOf(st)==0) return ".\\"+fp;
				}
				return str;
			}
		}

		/// <summary>
		/// Flattens a tree into mainList. A path that is not an existing folder is added as it is.
		/// For a folder, its files are added and its subfolders are walked, but folders themselves
		/// are never added, so an empty folder adds nothing.
		/// </summary>
		public void GetDirFiles(string dirPath, ArrayList mainList)
		{
			if (!Directory.Exists(dirPath))
				mainList.Add(dirPath);
			else
			{
				DirectoryInfo directory = new DirectoryInfo(dirPath);
				FileInfo[] files = directory.GetFiles();
				foreach(FileInfo file in files)
				{
					mainList.Add(file.FullName);
				}
				DirectoryInfo[] dirs = directory.GetDirectories();
				foreach(DirectoryInfo dir in dirs)
				{
					GetDirFiles(dir.FullName,mainList);
				}
			}
		}
		#endregion

		#region Filtration
		public string[] Filter_Dirs(string[] str, string path)
		{
			string[] newStr=new string[0];
			string fileAttr;

			ushort num=0;
			for(ushort i=0;i<str.Length;i++)
			{
				// Names matching a card are dropped, so cards that appear as folders in a listing
				// are left out; InitView lists them as entries of their own.
				if (flashDrive.IndexOf((str[i]).ToUpper())!=-1) continue;
				// Attributes are matched as substrings of the lower-cased flag names, such as
				// "readonly, archive".
				fileAttr=this.GetFileAttributes(path+"\\"+str[i]).ToString().ToLower();
				// Each term is true when the flag is set, and otherwise only when the item lacks
				// that attribute. With the defaults, an item with "hidden" fails at index 1 and is
				// dropped, while an item with "archive" passes at index 0.
				if (((fileAttr.IndexOf("archive")==-1)!=this.vwDirs[0] || this.vwDirs[0]) 
					&& ((fileAttr.IndexOf("hidden")==-1)!=this.vwDirs[1] || this.vwDirs[1]) 
					&& ((fileAttr.IndexOf("system")==-1)!=this.vwDirs[2] || this.vwDirs[2]) 
					&& ((fileAttr.IndexOf("readonly")==-1)!=this.vwDirs[3] || this.vwDirs[3])
					)
				{
					// Grows the result by one slot per kept name, copying the earlier ones, so
					// kept names stay in their input order.
					string[] tempStr=newStr;
					newStr=new string[num+1];
					newStr[newStr.Length-1]=str[i];
					for(ushort j=0;j<num;j++)
						newStr[j]=tempStr[j];
					num++;
				}
			}
			return newStr;
		}
		public string[] Filter_Files(string[] str, string path)
		{
			string[] newStr=new string[0];
			string fileAttr;

			ushort num=0;
			for(ushort i=0;i<str.Length;i++)
			{
				// Same four-flag test as Filter_Dirs but against vwFiles, and with no card
				// exclusion.
				fileAttr=this.GetFileAttributes(path+"\\"+str[i]).ToString().ToLower();
				if (((fileAttr.IndexOf("archive")==-1)!=this.vwFiles[0] || this.vwFiles[0]) 
					&& ((fileAttr.IndexOf("hidden")==-1)!=this.vwFiles[1] || this.vwFiles[1]) 
					&& ((fileAttr.IndexOf("system")==-1)!=this.vwFiles[2] || this.vwFiles[2]) 
					&& ((fileAttr.IndexOf("readonly")==-1)!=this.vwFiles[3] || this.vwFiles[3])
					)
				{
					string[] tempStr=newStr;
					newStr=new string[num+1];
					newStr[newStr.Length-1]=str[i];
					for(ushort j=0;j<num;j++)
						newStr[j]=tempStr[j];
					num++;
				}
			}

			return newStr;
		}
		#endregion

		#region Selection
		public bool ObjectsSelection(string mask,ListView lv, bool left,bool select)
		{
			string currentDirectory="";
			if (left) currentDirectory=currentDirectory_Left; else currentDirectory=currentDirectory_Right;
			// Returns false at the device list, or when the mask (a Directory.GetFiles search
			// pattern such as "*.txt") matches nothing.
			if (currentDirectory==Dns.GetHostName()) return false;
			string[] str=Directory.GetFiles(currentDirectory,mask);
			if (str.Length==0) return false;
			for(short i=0;i<str.Length;i++)
			{
				// Keeps only the file name, so the names can be compared with the item Tags.
				str[i]=Path.GetFileName(str[i]);
			}
			// Filtering first means that files hidden from the view by the current filters are
			// never marked.
			str=this.Filter_Files(str,currentDirectory);
			NumericComparer	comparer=new NumericComparer();
			Array.Sort(str,comparer);
			ArrayList objs=new ArrayList(str);
			Color c;
			// Selecting marks items yellow and checked. Clearing gives them the list's own back
			// colour and unchecks them.
			if (select) c=Color.Yellow; else c=lv.BackColor;
			for(short i=0;i<objs.Count;i++)
			{
				for(short j=0;j<lv.Items.Count;j++)
				{
					// Compared with the Tag, which holds the full file name even when extensions
					// are hidden. Only the first matching item is changed. The method returns true
					// once any file matched the mask, even if no item was found for it.
					if (((string)lv.Items[j].Tag).CompareTo(objs[i].ToString())==0)
					{
						lv.Items[j].BackColor=c;
						lv.Items[j].Checked=select;
						break;
					}
				}
			}
			return true;
		}
		#endregion

		#region Compare

		/// <summary>
		/// Lists the left panel's folder in lvF and the right panel's in lvS, then marks files that
		/// differ. A file is marked in a panel when the other panel's folder has no file of that
		/// name, or when the two differ in length, attributes or last write time. Folders are
		/// listed but not compared.
		/// </summary>
		public void CompareFolders(ListView lvF, ListView lvS)
		{
			string currentDirectoryF=this.currentDirectory_Left;
			string currentDirectoryS=this.currentDirectory_Right;
			lvF.Items.Clear();
			lvS.Items.Clear();
			// Each list starts with a ".." row. In Details view it gets three empty subitems so it
			// fills the same columns as the size, date and attribute subitems of the other rows.
			ListViewItem currentItem =new ListViewItem();
			currentItem.SubItems[0]=new LVSubItem("..","..",0);
			currentItem.Tag="..";
			if (lvF.View==System.Windows.Forms.View.Details)
			{
				currentItem.SubItems.Add(new LVSubItem("","",0));
				currentItem.SubItems.Add(new LVSubItem("","",0));
				currentItem.SubItems.Add(new LVSubItem("","",0));
			}
			currentItem.ForeColor=Color.Black;
			currentItem.ImageIndex=2;
			lvF.Items.Add(currentItem);
			currentItem =new ListViewItem();
			currentItem.SubItems[0]=new LVSubItem("..","..",0);
			currentItem.Tag="..";
			if (lvS.View==System.Windows.Forms.View.Details)
			{
				currentItem.SubItems.Add(new LVSubItem("","",0));
				currentItem.SubItems.Add(new LVSubItem("","",0));
				currentItem.SubItems.Add(new LVSubItem("","",0));
			}
			currentItem.ForeColor=Color.Black;
			currentItem.ImageIndex=2;
			lvS.Items.Add(currentItem);
				
			SHFILEINFO shFI;
			shFI=new SHFILEINFO();
			imgLst=baseLst;
			// New icons go after the ones already in baseLst, so tempCount is the index the first
			// new icon receives.
			int tempCount=imgLst.Images.Count;
			string[] tempStrings=Directory.GetDirectories(currentDirectoryF);
			NumericComparer	comparer=new NumericComparer();
				
			for(short i=0;i<tempStrings.Length;i++)
			{
				tempStrings[i]=Path.GetFileName(tempStrings[i]);
			}
			tempStrings=Filter_Dirs(tempStrings,currentDirectoryF);
			if (tempStrings.Length!=0)
			{
				Array.Sort(tempStrings,comparer);
				ArrayList dirs=new ArrayList(tempStrings);

					
				// One icon is fetched, from the first folder only, and shared by all folder rows
				// of this panel. tempCount advances only when folders were listed.
				Win32.SHGetFileInfo(currentDirectoryF+"\\"+dirs[0], 0, ref shFI,(uint)Marshal.SizeOf(shFI), Win32.SHGFI_SMALLICON | Win32.SHGFI_ICON); 
				System.Drawing.Icon ico = System.Drawing.Icon.FromHandle(shFI.hIcon);
				imgLst.Images.Add(ico);
				Win32.DestroyIcon(shFI.hIcon);
					
				for(short i=0;i<dirs.Count;i++)
				{
					currentItem =new ListViewItem();
					currentItem.ForeColor=Color.Navy;
					currentItem.ImageIndex=tempCount;
					currentItem.SubItems[0]=new LVSubItem(dirs[i].ToString(),dirs[i].ToString(),0);
					currentItem.Tag=dirs[i].ToString();
					if (lvF.View==System.Windows.Forms.View.Details)
					{
						// The size column holds a display string plus a numeric value, both
						// computed by separate recursive walks when dirSize is on, or an empty
						// string and 0 when it is off.
						if (dirSize) currentItem.SubItems.Add(new LVSubItem(GetDirectorySize_String(currentDirectoryF+"\\"+dirs[i]),GetDirectorySize(currentDirectoryF+"\\"+dirs[i]),0));
						else currentItem.SubItems.Add(new LVSubItem("",(long)0,0));
						DirectoryInfo currentDir =new DirectoryInfo(currentDirectoryF+"\\"+dirs[i].ToString());
						currentItem.SubItems.Add(new LVSubItem(currentDir.LastWriteTime.ToShortDateString(),currentDir.LastWriteTime,0));
						currentItem.SubItems.Add(new LVSubItem(currentDir.Attributes.ToString().ToLower(),currentDir.Attributes.ToString().ToLower(),0));
					}
					lvF.Items.Add(currentItem);
				}
				tempCount++;
			}

			tempStrings=Directory.GetDirectories(currentDirectoryS);
			for(short i=0;i<tempStrings.Length;i++)
			{
				tempStrings[i]=Path.GetFileName(tempStrings[i]);
			}
			tempStrings=Filter_Dirs(tempStrings,currentDirectoryS);
			if (tempStrings.Length!=0)
			{
				comparer=new NumericComparer();
				Array.Sort(tempStrings,comparer);
				ArrayList dirs=new ArrayList(tempStrings);

					
				Win32.SHGetFileInfo(currentDirectoryS+"\\"+dirs[0], 0, ref shFI,(uint)Marshal.SizeOf(shFI), Win32.SHGFI_SMALLICON | Win32.SHGFI_ICON); 
				System.Drawing.Icon ico = System.Drawing.Icon.FromHandle(shFI.hIcon);
				imgLst.Images.Add(ico);
				Win32.DestroyIcon(shFI.hIcon);
					
				for(short i=0;i<dirs.Count;i++)
				{
					currentItem =new ListViewItem();
					currentItem.ForeColor=Color.Navy;
					currentItem.ImageIndex=tempCount;
					currentItem.SubItems[0]=new LVSubItem(dirs[i].ToString(),dirs[i].ToString(),0);
					currentItem.Tag=dirs[i].ToString();
					if (lvS.View==System.Windows.Forms.View.Details)
					{
						if (dirSize) currentItem.SubItems.Add(new LVSubItem(GetDirectorySize_String(currentDirectoryS+"\\"+dirs[i]),GetDirectorySize(currentDirectoryS+"\\"+dirs[i]),0));
						else currentItem.SubItems.Add(new LVSubItem("",(long)0,0));
						DirectoryInfo currentDir =new DirectoryInfo(currentDirectoryS+"\\"+dirs[i].ToString());
						currentItem.SubItems.Add(new LVSubItem(currentDir.LastWriteTime.ToShortDateString(),currentDir.LastWriteTime,0));
						currentItem.SubItems.Add(new LVSubItem(currentDir.Attributes.ToString().ToLower(),currentDir.Attributes.ToString().ToLower(),0));
					}
					lvS.Items.Add(currentItem);
				}
				tempCount++;
			}

			tempStrings=Directory.GetFiles(currentDirectoryF);
			for(short i=0;i<tempStrings.Length;i++)
			{
				tempStrings[i]=Path.GetFileName(tempStrings[i]);
			}
			tempStrings=Filter_Files(tempStrings,currentDirectoryF);
			comparer=new NumericComparer();
			Array.Sort(tempStrings,comparer);
			ArrayList filesF=new ArrayList(tempStrings);

			tempStrings=Directory.GetFiles(currentDirectoryS);
			for(short i=0;i<tempStrings.Length;i++)
			{
				tempStrings[i]=Path.GetFileName(tempStrings[i]);
			}
			tempStrings=Filter_Files(tempStrings,currentDirectoryS);
			comparer=new NumericComparer();
			Array.Sort(tempStrings,comparer);
			ArrayList filesS=new ArrayList(tempStrings);

			// Names that will be marked yellow and checked in each panel.
			ArrayList tempFilesF=new ArrayList();
			ArrayList tempFilesS=new ArrayList();
			
			bool flag=false;
			foreach(string file in filesF)
			{
				flag=false;
				FileInfo curFile=new FileInfo(currentDirectoryF+"\\"+file);
				// Name lookup uses ArrayList.IndexOf, which compares strings exactly, so names
				// differing only in case count as unmatched.
				int index=filesS.IndexOf(file);
				if (index==-1) flag=true;
				else
				{
					FileInfo curSFile=new FileInfo(currentDirectoryS+"\\"+filesS[index]);
					if (!(curFile.Length==curSFile.Length && curFile.Attributes==curSFile.Attributes && curFile.LastWriteTime==curSFile.LastWriteTime)) flag=true;
				}
				if (flag) tempFilesF.Add(file);
			}
			foreach(string file in filesS)
			{
				flag=false;
				FileInfo curFile=new FileInfo(currentDirectoryS+"\\"+file);
				int index=filesF.IndexOf(file);
				if (index==-1) flag=true;
				else
				{
					FileInfo curFFile=new FileInfo(currentDirectoryF+"\\"+filesF[index]);
					if (!(curFile.Length==curFFile.Length && curFile.Attributes==curFFile.Attributes && curFile.LastWriteTime==curFFile.LastWriteTime)) flag=true;
				}
				if (flag) tempFilesS.Add(file);
			}

			// Each file gets its own icon, whose index is taken from tempCount before it is
			// incremented, so indices follow the order in which icons are added.
			foreach(string file in filesF)
			{
				currentItem =new ListViewItem();
				FileInfo currentFile =new FileInfo(currentDirectoryF+"\\"+file);
				Win32.SHGetFileInfo(currentDirectoryF+"\\"+file, 0, ref shFI,(uint)Marshal.SizeOf(shFI), Win32.SHGFI_SMALLICON | Win32.SHGFI_ICON); 
				System.Drawing.Icon ico = System.Drawing.Icon.FromHandle(shFI.hIcon);
				imgLst.Images.Add(ico);
				Win32.DestroyIcon(shFI.hIcon);
				currentItem.Tag=file;
				currentItem.ImageIndex=tempCount++;
				string str="";
				if (fileExtention) str=currentFile.Name; else str=Path.GetFileNameWithoutExtension(currentFile.FullName);
				currentItem.SubItems[0]=new LVSubItem(str,file,1);
				// The item's back colour is kept in its first subitem, so it is set once that is in place.
				if (tempFilesF.IndexOf(file)!=-1)
				{
					currentItem.BackColor=Color.Yellow;
					currentItem.Checked=true;
				}
				
				if (lvF.View==System.Windows.Forms.View.Details)
				{
					currentItem.SubItems.Add(new LVSubItem(GetFileSize(currentFile.FullName),currentFile.Length,1));
					currentItem.SubItems.Add(new LVSubItem(currentFile.LastWriteTime.ToShortDateString(),currentFile.LastWriteTime,1));
					currentItem.SubItems.Add(new LVSubItem(currentFile.Attributes.ToString().ToLower(),currentFile.Attributes.ToString().ToLower(),1));
				}
				lvF.Items.Add(currentItem);
			}

			// Same row building as the left panel, marking names listed in tempFilesS.
			foreach(string file in filesS)
			{
				currentItem =new ListViewItem();
				FileInfo currentFile =new FileInfo(currentDirectoryS+"\\"+file);
				Win32.SHGetFileInfo(currentDirectoryS+"\\"+file, 0, ref shFI,(uint)Marshal.SizeOf(shFI), Win32.SHGFI_SMALLICON | Win32.SHGFI_ICON); 
				System.Drawing.Icon ico = System.Drawing.Icon.FromHandle(shFI.hIcon);
				imgLst.Images.Add(ico);
				Win32.DestroyIcon(shFI.hIcon);
				currentItem.Tag=file;
				currentItem.ImageIndex=tempCount++;
				string str="";
				if (fileExtention) str=currentFile.Name; else str=Path.GetFileNameWithoutExtension(currentFile.FullName);
				currentItem.SubItems[0]=new LVSubItem(str,file,1);
				if (tempFilesS.IndexOf(file)!=-1)
				{
					currentItem.BackColor=Color.Yellow;
					currentItem.Checked=true;
				}
				if (lvS.View==System.Windows.Forms.View.Details)
				{
					currentItem.SubItems.Add(new LVSubItem(GetFileSize(currentFile.FullName),currentFile.Length,1));
					currentItem.SubItems.Add(new LVSubItem(currentFile.LastWriteTime.ToShortDateString(),currentFile.LastWriteTime,1));
					currentItem.SubItems.Add(new LVSubItem(currentFile.Attributes.ToString().ToLower(),currentFile.Attributes.ToString().ToLower(),1));
				}
				lvS.Items.Add(currentItem);
			}
			// Both lists share baseLst, which now holds the icons of both panels.
			lvF.SmallImageList=imgLst;
			lvS.SmallImageList=imgLst;
		}
		#endregion

		#region Browse
		/// <summary>
		/// Acts on the first selected item. Returns false with an empty address when nothing is
		/// selected or when the item is a file. Otherwise it relists the panel, stores its new path
		/// and sets the address to ".\" plus the display path.
		/// </summary>
		public bool ChooseDirectory(out string address,ListView lv,bool left)
		{
			if(lv.SelectedIndices.Count<1) 
			{
				address="";
				return false;
			}
			string str=(string)lv.Items[lv.SelectedIndices[0]].Tag;
			string currentDirectory;
			if (left) currentDirectory=currentDirectory_Left; else currentDirectory=currentDirectory_Right;
			bool isNewDir=false;
			// At the device list the chosen entry becomes the folder itself: INTERNAL maps to "."
			// and a card to ".\CARD". Clearing str and setting isNewDir makes the code below enter
			// that folder without appending a name.
			if (currentDirectory==deviceName)
			{
				if (str=="INTERNAL") currentDirectory=".";
				else currentDirectory=".\\"+str;
				str="";
				isNewDir=true;
			}
			if (str=="..")
			{
				lv.Items.Clear();
				bool isFlash=false;
				foreach(string st in flashDrive)
				{
					// Going up from a card root or from "." returns to the device list instead.
					// "." has no "\", so it fails the test below.
					if (currentDirectory.ToUpper()==".\\"+st)
					{
						isFlash=true;
						break;
					}
				}
				
				if (currentDirectory.LastIndexOf("\\")!=-1 && !isFlash)
				{
					// Drops the last segment: ".\Docs\A" becomes ".\Docs", and ".\Docs" becomes
					// ".".
					currentDirectory=currentDirectory.Remove(currentDirectory.LastIndexOf("\\"),currentDirectory.Length-currentDirectory.LastIndexOf("\\"));
					ListViewItem currentItem1 =new ListViewItem();
					currentItem1.SubItems[0]=new LVSubItem("..","..",0);
					currentItem1.Tag="..";
					currentItem1.ForeColor=Color.Black;
					currentItem1.ImageIndex=2;
					if (lv.View==System.Windows.Forms.View.Details)
					{
						currentItem1.SubItems.Add(new LVSubItem("","",0));
						currentItem1.SubItems.Add(new LVSubItem("","",0));
						currentItem1.SubItems.Add(new LVSubItem("","",0));
					}
					lv.Items.Add(currentItem1);
				}
				else
				{
					// Rebuilds the device list, sets the panel path to the device name and fills
					// address.
					InitView(out address,lv,left);
					return true;
				}
			}
			else 
			{
				// A name that is not a folder is treated as a file and launched with its default
				// handler. The panel path is left unchanged.
				if (!Directory.Exists(currentDirectory+"\\"+str))
				{
					try
					{
						// Any failure is reported as an unknown format.
						Process.Start(currentDirectory+"\\"+str,"");
					}
					catch
					{
						MessageBox.Show("The process failed: unknown file format", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					address="";
					return false;
				}
				
				
				lv.Items.Clear();
				if (!isNewDir)
				{
					currentDirectory=currentDirectory+"\\"+str;
				}
				else
				{
					// From the device list str is empty, so the path stays "." or ".\CARD".
					currentDirectory+=str;
				}
				ListViewItem currentItem =new ListViewItem();
				currentItem.SubItems[0]=new LVSubItem("..","..",0);
				currentItem.ForeColor=Color.Black;
				currentItem.ImageIndex=2;
				currentItem.Tag="..";
				if (lv.View==System.Windows.Forms.View.Details)
				{
					currentItem.SubItems.Add(new LVSubItem("","",0));
					currentItem.SubItems.Add(new LVSubItem("","",0));
					currentItem.SubItems.Add(new LVSubItem("","",0));
				}
				lv.Items.Add(currentItem);
			}
			
			// The ".." row is added before this call, so it stays at index 0 and gets the
			// selection and focus.
			GetObjectsList(lv,currentDirectory);
			if (left) currentDirectory_Left=currentDirectory; else currentDirectory_Right=currentDirectory;
			address=".\\"+GetFullRoot(left);
			lv.Items[0].Selected=true;
			lv.Items[0].Focused=true;

			return true;
		}
		/// <summary>
		/// addr is expected in IO form, such as the result of GetFullIOPath. The upper-cased device
		/// name opens the device list. No existence check is made: for a missing folder,
		/// GetObjectsList's empty catch blocks leave only the ".." row, and the panel still stores
		/// addr.
		/// </summary>
		public void ChooseDirectoryByAddress(out string address, string addr,ListView lv,bool left)
		{
			lv.Items.Clear();
			string currentDirectory;
			if (addr==deviceName.ToUpper()) 
			{
				InitView(out address,lv,left);
				return;
			}

			if (left) currentDirectory=addr; else currentDirectory=addr;
			ListViewItem currentItem =new ListViewItem();
			currentItem.SubItems[0]=new LVSubItem("..","..",0);
			currentItem.Tag="..";
			currentItem.ForeColor=Color.Black;
			currentItem.ImageIndex=2;
			if (lv.View==System.Windows.Forms.View.Details) 
			{
				currentItem.SubItems.Add(new LVSubItem("","",0));
				currentItem.SubItems.Add(new LVSubItem("","",0));
				currentItem.SubItems.Add(new LVSubItem("","",0));
			}
			lv.Items.Add(currentItem);
			
			GetObjectsList(lv,currentDirectory);
			if (left) currentDirectory_Left=currentDirectory; else currentDirectory_Right=currentDirectory;
			address=".\\"+GetFullRoot(left);
			lv.Items[0].Selected=true;
			lv.Items[0].Focused=true;

		}
		/// <summary>
		/// Relists the panel's current folder after a change. At the device list it returns at
		/// once, so InitView is needed to refresh cards.
		/// </summary>
		public void RefreshRoot(ListView lv, bool left)
		{
			string currentDirectory;
			if (left) currentDirectory=currentDirectory_Left; else currentDirectory=currentDirectory_Right;
			if (currentDirectory==deviceName) return;

			Cursor.Current=Cursors.WaitCursor;
			lv.Items.Clear();
			// BeginUpdate and EndUpdate hold off repainting while the rows are added. Clear runs
			// before them.
			lv.BeginUpdate();
			ListViewItem currentItem =new ListViewItem();
			currentItem.SubItems[0]=new LVSubItem("..","..",0);
			currentItem.Tag="..";
			currentItem.ImageIndex=2;
			currentItem.ForeColor=Color.Black;
			if (lv.View==System.Windows.Forms.View.Details)
			{
				currentItem.SubItems.Add(new LVSubItem("","",0));
				currentItem.SubItems.Add(new LVSubItem("","",0));
				currentItem.SubItems.Add(new LVSubItem("","",0));
			}
			lv.Items.Add(currentItem);

			GetObjectsList(lv,currentDirectory);
			lv.EndUpdate();
			Cursor.Current=Cursors.Default;
			lv.Items[0].Selected=true;
			lv.Items[0].Focused=true;
		}
		public bool GetObjectSelection(ListView lv)
		{
			// False when nothing is selected or when the selection is the ".." row, which no
			// operation should act on.
			if (lv.SelectedIndices.Count==0 || lv.Items[lv.SelectedIndices[0]].Text=="..") return false;
			return true;
		}
		#endregion

		#region Manager Objects
		/// <summary>
		/// Инициализация списка дисковых устройств
		/// </summary>
		/// <param name="address">Строковое представление папки в которой находится указатель</param>
		/// <param name="lv">Указатель на список ListView, который обрабатывается</param>
		/// <param name="left">Флаг, обозначающий к какой панели принадлежит список lv</param>
		public void InitView(out string address,ListView lv,bool left)
		{
			// Shows the device list: one INTERNAL row, then one row per card found now. Setting
			// the panel path to deviceName is what other methods use to recognise this view.
			lv.Items.Clear();
			address=deviceName;
			lv.SmallImageList=baseLst;
			if (left)
			{
				currentDirectory_Left=deviceName;
			}	
			else
			{
				currentDirectory_Right=deviceName;
			}
			ListViewItem tempItem =new ListViewItem("INTERNAL");
			tempItem.Tag="INTERNAL";
			tempItem.ForeColor=Color.Navy;
			tempItem.ImageIndex=1;
			if (lv.View==System.Windows.Forms.View.Details)
			{
				tempItem.SubItems.Add("");
				tempItem.SubItems.Add("");
				tempItem.SubItems.Add("");
			}
			lv.Items.Add(tempItem);
				
			// Cards are searched again on each call, so flashDrive reflects the cards present when
			// the device list is shown.
			FindFlashDrives();
				
			for(short i=0;i<flashDrive.Count;i++)
			{
				tempItem=new ListViewItem();
				tempItem.SubItems[0]=new LVSubItem(flashDrive[i].ToString(),null,0);
				tempItem.Tag=flashDrive[i].ToString();
				tempItem.ForeColor=Color.DarkRed;
				tempItem.ImageIndex=0;
				if (lv.View==System.Windows.Forms.View.Details)
				{
					tempItem.SubItems.Add("");
					tempItem.SubItems.Add("");
					tempItem.SubItems.Add("");
				}
				lv.Items.Add(tempItem);
			}
			lv.Items[0].Selected=true;
			lv.Items[0].Focused=true;
		}
		/// <summary>
		/// Инициализация объектов в устройстве
		/// </summary>
		private void GetObjectsList(ListView lv,string path)
		{
			// Appends rows for path's folders and then its files to lv, after the ".." row the
			// caller has added. Each part has its own try, so a failure while listing folders
			// still lets files be listed. Errors are dropped without a message.
			ListViewItem currentItem;
			SHFILEINFO shFI;
			shFI=new SHFILEINFO();
			imgLst=baseLst;
			int tempCount=imgLst.Images.Count;
			try
			{
				string[] tempStrings=Directory.GetDirectories(path);
				for (short i=0;i<tempStrings.Length;i++)
				{
					tempStrings[i]=Path.GetFileName(tempStrings[i]);
				}
				tempStrings=Filter_Dirs(tempStrings,path);
				if (tempStrings.Length!=0)
				{
					NumericComparer	comparer=new NumericComparer();
					Array.Sort(tempStrings,comparer);
					ArrayList dirs=new ArrayList(tempStrings);


					Win32.SHGetFileInfo(path+"\\"+dirs[0].ToString(), 0, ref shFI,(uint)Marshal.SizeOf(shFI), Win32.SHGFI_SMALLICON | Win32.SHGFI_ICON); 
					System.Drawing.Icon ico = System.Drawing.Icon.FromHandle(shFI.hIcon);
					imgLst.Images.Add(ico);
					Win32.DestroyIcon(shFI.hIcon);
					for (short i=0;i<dirs.Count;i++)
					{
						currentItem =new ListViewItem();

						currentItem.ForeColor=Color.Navy;
						currentItem.ImageIndex=tempCount;
						currentItem.SubItems[0]=new LVSubItem(dirs[i].ToString(),dirs[i].ToString(),0);
						// The Tag holds the bare name. Navigation and operations read it, joined
						// to the panel path with "\".
						currentItem.Tag=dirs[i].ToString();
						if (lv.View==System.Windows.Forms.View.Details)
						{
							if (dirSize) currentItem.SubItems.Add(new LVSubItem(GetDirectorySize_String(path+"\\"+dirs[i]),GetDirectorySize(path+"\\"+dirs[i]),0));
							else currentItem.SubItems.Add(new LVSubItem("",(long)0,0));
							DirectoryInfo currentDir=new DirectoryInfo(path+"\\"+dirs[i].ToString());
							currentItem.SubItems.Add(new LVSubItem(currentDir.LastWriteTime.ToShortDateString(),currentDir.LastWriteTime,0));
							currentItem.SubItems.Add(new LVSubItem(currentDir.Attributes.ToString().ToLower(),currentDir.Attributes.ToString().ToLower(),0));
						}
						lv.Items.Add(currentItem);

					}
					tempCount++;
				}
			}
			catch{}

			try
			{
				string[] tempStrings=Directory.GetFiles(path);
				// With no files the method returns before SmallImageList is assigned, so lv keeps
				// whatever image list it had.
				if (tempStrings.Length==0) return;
				for (short i=0;i<tempStrings.Length;i++)
				{
					tempStrings[i]=Path.GetFileName(tempStrings[i]);
				}
				tempStrings=Filter_Files(tempStrings,path);
				NumericComparer	comparer=new NumericComparer();
				Array.Sort(tempStrings,comparer);
				ArrayList files=new ArrayList(tempStrings);

				string str=""; 
				for (short i=0;i<files.Count;i++)
				{
					currentItem =new ListViewItem();
					FileInfo currentFile=new FileInfo(path+"\\"+files[i].ToString());

					Win32.SHGetFileInfo(path+"\\"+files[i].ToString(), 0, ref shFI,(uint)Marshal.SizeOf(shFI), Win32.SHGFI_SMALLICON | Win32.SHGFI_ICON); 
					System.Drawing.Icon ico = System.Drawing.Icon.FromHandle(shFI.hIcon);
					imgLst.Images.Add(ico);
					Win32.DestroyIcon(shFI.hIcon);

					currentItem.ImageIndex=tempCount++;
					// The Tag keeps the full file name even when the shown text drops the
					// extension.
					currentItem.Tag=currentFile.Name;
					if (fileExtention) str=currentFile.Name; else str=Path.GetFileNameWithoutExtension(currentFile.FullName);
					currentItem.SubItems[0]=new LVSubItem(str,files[i].ToString(),1);
					if (lv.View==System.Windows.Forms.View.Details)
					{
						currentItem.SubItems.Add(new LVSubItem(GetFileSize(path+"\\"+files[i]),currentFile.Length,1));
						currentItem.SubItems.Add(new LVSubItem(currentFile.LastWriteTime.ToShortDateString(),currentFile.LastWriteTime,1));
						currentItem.SubItems.Add(new LVSubItem(currentFile.Attributes.ToString().ToLower(),currentFile.Attributes.ToString().ToLower(),1));
					}
					lv.Items.Add(currentItem);
				
				}
				lv.SmallImageList=imgLst;
			}
			catch{}
		}
		/// <summary>
		/// Needs a selected item, because SelectedIndices[0] throws otherwise. An INTERNAL or card
		/// entry opens frmFreeSpace with "." or ".\CARD". Any other item opens frmObjectSettings
		/// for that item in the panel's folder. Returns false only when that dialog is cancelled.
		/// </summary>
		public bool ModifingAttributes(ListView lv, bool left)
		{
			bool isRoot=false;
			string path="";
			if ("internal"==((string)lv.Items[lv.SelectedIndices[0]].Tag).ToLower())
			{
				isRoot=true;
				path=".";
			}
			else
			{
				foreach (string str in flashDrive)
				{
					if (str.ToLower()==((string)lv.Items[lv.SelectedIndices[0]].Tag).ToLower())
					{
						isRoot=true;
						path=".\\"+str;
						break;
					}
				}

			}
				
			if (isRoot)
			{
				frmFreeSpace frm=new frmFreeSpace();
				frm.Address=path;
				frm.ShowDialog();
			}
			else
			{
				if (left) path=currentDirectory_Left;
				else path=currentDirectory_Right;
				frmObjectSettings frm=new frmObjectSettings();
				// The display path gets a space after each "\" separator.
				frm.fullPath=GetFullRoot(left).Replace("\\","\\ ");
				frm.path=path+"\\"+(string)lv.Items[lv.SelectedIndices[0]].Tag;
				// The dialog receives this instance.
				frm.com=this;
				if (frm.ShowDialog()==DialogResult.Cancel) return false;
			}
			return true;
		}

		/// <summary>
		/// Creates folderName in the panel's folder. Returns false, after a message, when the
		/// folder exists or creation throws.
		/// </summary>
		public bool CreateNewFolder(bool left, string folderName)
		{
			string currentDirectory="";
			if (left) currentDirectory=currentDirectory_Left; else currentDirectory=currentDirectory_Right;
			try
			{
				if (Directory.Exists(currentDirectory+"\\"+folderName))
				{
					MessageBox.Show("The folder \""+folderName+"\" already exists!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					return false;
				}
				Directory.CreateDirectory(currentDirectory+"\\"+folderName);
				return true;
			}
			catch(Exception ex)
			{
				MessageBox.Show("The process failed:"+ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}
		}
		
		#region Rename Objects
		/// <summary>
		/// Renames a file or folder inside the panel's folder after a confirmation. Any existing
		/// file or folder named NewName blocks the rename.
		/// </summary>
		public bool RenameFolder(bool left,string PrevName,string NewName)
		{
			
			string currentDirectory="";
			FileInfo fi;
			FileAttributes fAtt;
			DirectoryInfo di;
			bool flagAtt=false;
			if (left) currentDirectory=currentDirectory_Left; else currentDirectory=currentDirectory_Right;
			try 
			{
				if (new FileInfo(currentDirectory+"\\"+NewName).Exists ||
					new DirectoryInfo(currentDirectory+"\\"+NewName).Exists)
				{
					MessageBox.Show("You can't rename this object, the object with such name already exists!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					return false;
				}
				fi=new FileInfo(currentDirectory+"\\"+PrevName);
				// The attributes are saved before ReadOnly is cleared, so the moved file gets them
				// all back, read-only included.
				fAtt=fi.Attributes;
				if (fi.Exists)
				{
					if ((fi.Attributes & FileAttributes.ReadOnly)==FileAttributes.ReadOnly)
					{
						if (MessageBox.Show("Do you really want to rename this file, that is meant only for reading?","Attention",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)==DialogResult.No) return false;
						fi.Attributes=fi.Attributes&~FileAttributes.ReadOnly;
					}
					else
					{
						if (MessageBox.Show("Do you really want to rename this file?","Attention",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)==DialogResult.No) return false;
					}
					File.Move(currentDirectory+"\\"+PrevName,currentDirectory+"\\"+NewName);
					new FileInfo(currentDirectory+"\\"+NewName).Attributes=fAtt;
					MessageBox.Show("The file \""+PrevName+"\" was renamed for \""+NewName+"\" successfully!", "The file was renamed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					return true;
				}
                di=new DirectoryInfo(currentDirectory+"\\"+PrevName);

                if (di.Exists)
				{
					if ((di.Attributes & FileAttributes.ReadOnly)==FileAttributes.ReadOnly)
					{
						if (MessageBox.Show("Do you really want to rename this folder, that is meant only for reading?","Attention",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)==DialogResult.No) return false;
						di.Attributes=di.Attributes&~FileAttributes.ReadOnly;
						flagAtt=true;
					}
					else
					{
						if (MessageBox.Show("Do you really want to rename this folder?","Attention",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)==DialogResult.No) return false;
					}
					// A folder is rebuilt rather than moved. RenamingObjects creates NewName and
					// moves every file into the new tree, then DeletingObject removes the old, now
					// file-free tree. Nothing is deleted if the rebuild fails.
					if (RenamingObjects(PrevName,NewName,currentDirectory,currentDirectory)==true)
					{
						if (DeletingObject(PrevName,currentDirectory)==true)
						{
							// The new folder copied its attributes after ReadOnly was cleared, so
							// the flag is set back here.
							if (flagAtt) new DirectoryInfo(currentDirectory+"\\"+NewName).Attributes=new DirectoryInfo(currentDirectory+"\\"+NewName).Attributes | FileAttributes.ReadOnly;
							MessageBox.Show("The folder \""+PrevName+"\" was renamed for \""+NewName+"\" successfully!", "The folder was renamed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
						}
					}
					
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("The process failed:"+ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Creates dest\newName with the attributes of curr\prevName, moves its files in and
		/// repeats for each subfolder under the same name. The old folders remain, empty of files,
		/// for the caller to delete. The first failure shows a message and returns false up through
		/// every level.
		/// </summary>
		private bool RenamingObjects(string prevName, string newName, string curr, string dest)
		{
			bool flag=true;
			try
			{
				DirectoryInfo dic=Directory.CreateDirectory(dest+"\\"+newName);
				dic.Attributes=new DirectoryInfo(curr+"\\"+prevName).Attributes;
				// Получаем файлы:
				FileInfo[] files = new DirectoryInfo(curr+"\\"+prevName).GetFiles();
				foreach(FileInfo fil in files)
				{
					// Перемещаем файлы:
					fil.MoveTo(dest+"\\"+newName+"\\"+fil.Name);
					new FileInfo(dest+"\\"+newName+"\\"+fil.Name).Attributes=fil.Attributes;
				}
				// Извлекаем вложенные каталоги:
                DirectoryInfo[] smallDirs = new DirectoryInfo(curr + "\\" + prevName).GetDirectories();
				foreach(DirectoryInfo dir in smallDirs)
				{
					// Рекурсивно обходим вложенные каталоги:
					flag=RenamingObjects(dir.Name,dir.Name,curr+"\\"+prevName,dest+"\\"+newName);
					if (!flag) return false;
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Process failed: "+ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}
			return flag;
		}
		#endregion

		#region Delete objects
		/// <summary>
		/// Deletes the named file or folder in the panel's folder after a confirmation. For
		/// read-only items the question says so, and the flag is cleared before deleting. A name
		/// that matches nothing returns true without a message.
		/// </summary>
		public bool DeleteObject(bool left,string path)
		{
			string currentDirectory="";
			if (left) currentDirectory=currentDirectory_Left; else currentDirectory=currentDirectory_Right;
			string fp=currentDirectory;
			currentDirectory=currentDirectory+"\\"+path;
			try 
			{
				FileInfo fi=new FileInfo(currentDirectory);
				if (fi.Exists)
				{
					if (fi.Attributes.ToString().ToLower().IndexOf("readonly")!=-1)
					{
						if (MessageBox.Show("Do you really want to delete the file with the attribute only for reading?","Attention",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)==DialogResult.No) return false;
						fi.Attributes=fi.Attributes&~FileAttributes.ReadOnly;
					}
					else
					{
						if (MessageBox.Show("Do you really want to delete this file?","Attention",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)==DialogResult.No) return false;
					}
					File.Delete(currentDirectory);
					MessageBox.Show("The file \""+path+"\" was deleted successfully!", "The file was deleted", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					return true;
				}
				DirectoryInfo di=new DirectoryInfo(currentDirectory);
				if (di.Exists)
				{
					if (di.Attributes.ToString().ToLower().IndexOf("readonly")!=-1)
					{
						if (MessageBox.Show("Do you really want to delete this folder recursively that is only for reading?","Attention",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)==DialogResult.No) return false;
						di.Attributes=di.Attributes&~FileAttributes.ReadOnly;
					}
					else
					{
						if (MessageBox.Show("Do you really want to delete this folder recursively?","Attention",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)==DialogResult.No) return false;
					}
					// Folders are deleted recursively by DeletingObject, which reports its own
					// failures.
					if (DeletingObject(path,fp)==true) MessageBox.Show("The folder \""+path+"\" was deleted successfully!", "The folder was deleted", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}

			}
			catch(Exception ex)
			{
				MessageBox.Show("The process failed:"+ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Deletes like DeleteObject but with no confirmations or success messages. Errors are
		/// still shown.
		/// </summary>
		public bool DeleteObjectNonMessages(bool left,string path)
		{
			string currentDirectory="";
			if (left) currentDirectory=currentDirectory_Left; else currentDirectory=currentDirectory_Right;
			string fp=currentDirectory;
			currentDirectory=currentDirectory+"\\"+path;
			try 
			{
				FileInfo fi=new FileInfo(currentDirectory);
				if (fi.Exists)
				{
					if (fi.Attributes.ToString().ToLower().IndexOf("readonly")!=-1)
					{
						fi.Attributes=fi.Attributes&~FileAttributes.ReadOnly;
					}
					File.Delete(currentDirectory);
					return true;
				}
				DirectoryInfo di=new DirectoryInfo(currentDirectory);
				if (di.Exists)
				{
					if (di.Attributes.ToString().ToLower().IndexOf("readonly")!=-1)
					{
						di.Attributes=di.Attributes&~FileAttributes.ReadOnly;
					}
					DeletingObject(path,fp);
				}

			}
			catch(Exception ex)
			{
				MessageBox.Show("The process failed:"+ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Takes a full path instead of a panel-relative name. Copy and move use it to clear a
		/// destination file before overwriting it.
		/// </summary>
		public bool DeleteObjectNonMessages(string path)
		{
			try 
			{
				FileInfo fi=new FileInfo(path);
				if (fi.Exists)
				{
					if (fi.Attributes.ToString().ToLower().IndexOf("readonly")!=-1)
					{
						fi.Attributes=fi.Attributes&~FileAttributes.ReadOnly;
					}
					File.Delete(path);
					return true;
				}
				DirectoryInfo di=new DirectoryInfo(path);
				if (di.Exists)
				{
					if (di.Attributes.ToString().ToLower().IndexOf("readonly")!=-1)
					{
						di.Attributes=di.Attributes&~FileAttributes.ReadOnly;
					}
					DeletingObject(path);
				}

			}
			catch(Exception ex)
			{
				MessageBox.Show("The process failed:"+ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Deletes depth first: files, with ReadOnly cleared, then each subfolder, then the folder
		/// itself. The folder is empty by then, so the plain Delete succeeds. A failure shows one
		/// message and returns false, and the parents pass that false up without another message,
		/// leaving the rest of the tree in place.
		/// </summary>
		private bool DeletingObject(string path, string curr)
		{
			bool flag=true;
			try 
			{
				DirectoryInfo di=new DirectoryInfo(curr+"\\"+path);
				// Получаем файлы:
				FileInfo[] files = di.GetFiles();
				foreach(FileInfo fi in files)
				{
					// Удаляем файлы:
					if ((fi.Attributes & FileAttributes.ReadOnly)==FileAttributes.ReadOnly)
						fi.Attributes=fi.Attributes&~FileAttributes.ReadOnly;
					File.Delete(curr+"\\"+path+"\\"+fi.Name);
				}
				// Извлекаем вложенные каталоги:
				DirectoryInfo[] dirs = di.GetDirectories();
				foreach(DirectoryInfo dir in dirs)
				{
					// Рекурсивно обходим вложенные каталоги:
					flag=DeletingObject(dir.Name,curr+"\\"+path);
					if (!flag) return false;
				}	
				// Наконец, удаляем текущий каталог:
				if ((di.Attributes & FileAttributes.ReadOnly)==FileAttributes.ReadOnly)
					di.Attributes=di.Attributes&~FileAttributes.ReadOnly;
				di.Delete(); 
			}
			catch(Exception ex)
			{
				MessageBox.Show("The process failed:"+ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}
			return flag;
		}
		/// <summary>
		/// Same depth-first removal as the other overload, with each level addressed by its full
		/// path.
		/// </summary>
		private bool DeletingObject(string path)
		{
			bool flag=true;
			try 
			{
				DirectoryInfo di=new DirectoryInfo(path);
				// Получаем файлы:
				FileInfo[] files = new DirectoryInfo(path).GetFiles();
				foreach(FileInfo fi in files)
				{
					// Удаляем файлы:
					if ((fi.Attributes & FileAttributes.ReadOnly)==FileAttributes.ReadOnly)
						fi.Attributes=fi.Attributes&~FileAttributes.ReadOnly;
					File.Delete(path+"\\"+fi.Name);
				}
				// Извлекаем вложенные каталоги:
				DirectoryInfo[] dirs = di.GetDirectories();
				foreach(DirectoryInfo dir in dirs)
				{
					// Рекурсивно обходим вложенные каталоги:
					flag=DeletingObject(path+"\\"+dir.Name);
					if (!flag) return false;
				}	
				// Наконец, удаляем текущий каталог:
				if ((di.Attributes & FileAttributes.ReadOnly)==FileAttributes.ReadOnly)
					di.Attributes=di.Attributes&~FileAttributes.ReadOnly;
				di.Delete(); 
			}
			catch(Exception ex)
			{
				MessageBox.Show("The process failed:"+ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}
			return flag;
		}
		#endregion

		#region CopyObjects
		/// <summary>
		/// Copies one file or folder from the panel's folder into pathDest, a display path turned
		/// into an IO path by GetFullIOPath2. Copying into the same folder is refused, compared
		/// without regard to case.
		/// </summary>
		public bool CopyObject(bool left, string pathDest, string pathSource)
		{
			
			
			string currentDirectory;
			
			if (left) 
			{
				currentDirectory=currentDirectory_Left;
			}
			else
			{
				currentDirectory=currentDirectory_Right;
			}
			
			string destDirectory=GetFullIOPath2(pathDest);
			
			if (destDirectory.ToLower()==currentDirectory.ToLower())
			{
				MessageBox.Show("You can't copy the object to the initial folder!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return false;
			}
			
			FileInfo file=new FileInfo(currentDirectory+"\\"+pathSource);
			if (file.Exists)
			{
				if (System.IO.File.Exists(destDirectory+"\\"+pathSource))
				{
					if (MessageBox.Show("The file \""+pathSource+"\" already exists. Do you want to rewrite it?","Question",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1)==DialogResult.No) return false;
					// The existing file is deleted first, which also removes its ReadOnly flag, so
					// the copy cannot be blocked by it.
					if (!DeleteObjectNonMessages(destDirectory+"\\"+pathSource)) return false;
				}
				try
				{
					file.CopyTo(destDirectory+"\\"+pathSource,true);
					// The copy is given the source's attributes.
					new FileInfo(destDirectory+"\\"+pathSource).Attributes=file.Attributes;
				}
				catch (IOException e)
				{
					MessageBox.Show("Process failed: "+e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					return false;
				}
				return true;
			}
			if (Directory.Exists(currentDirectory+"\\"+pathSource))
			{
				// A folder is copied by CopingObjects with no prior answer, so it asks its own
				// questions.
				CopingObjects(pathSource,destDirectory,currentDirectory,DialogResult.None);
				return true;
			}

			return true;	
		}
		/// <summary>
		/// Copies each name in objects from the panel's folder into pathDest. Failed copies are
		/// reported and skipped. Cancel at a per-file prompt stops the remaining objects, and the
		/// method still returns true.
		/// </summary>
		public bool CopySeveralObject(bool left, string pathDest, ArrayList objects)
		{
			string currentDirectory;
			
			if (left) 
			{
				currentDirectory=currentDirectory_Left;
			}
			else
			{
				currentDirectory=currentDirectory_Right;
			}
			
			string destDirectory=GetFullIOPath2(pathDest);
			
			if (destDirectory.ToLower()==currentDirectory.ToLower())
			{
				MessageBox.Show("You can't copy the objects to the initial folder!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return false;
			}

			// Counts only top-level files that already exist at the destination. With three
			// conflicts, for example, the overwrite-all question is asked once.
			int number=0;
			foreach(string path in objects)
			{
				if (File.Exists(destDirectory+"\\"+path)) number++;
			
			}
			// With fewer than two conflicts temp stays None. An existing file at the top level
			// is then asked about on its own, and folders ask again on their own.
			DialogResult temp=DialogResult.None;
			if (number>1)
				temp=MessageBox.Show("Some files already exist. Do you want to rewrite them all (Yes) or to select manually (No)?","Question",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
			foreach(string path in objects)
			{
				FileInfo file=new FileInfo(currentDirectory+"\\"+path);
				if (file.Exists)
				{
					if (System.IO.File.Exists(destDirectory+"\\"+path))
					{
						// Without a Yes, each conflict gets its own prompt: No skips the file, and
						// Yes deletes the target before copying.
						if (temp!=DialogResult.Yes) 
						{
							DialogResult mdr=MessageBox.Show("The file \""+path+"\" already exists. Do you want to rewrite it?\n","Question",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
							if (mdr==DialogResult.No) continue;	
							if (mdr==DialogResult.Cancel) return true;
							if (!DeleteObjectNonMessages(destDirectory+"\\"+path)) continue;
						}
						else 
						{
							if (!DeleteObjectNonMessages(destDirectory+"\\"+path)) continue;
						}
					}
					try
					{
						file.CopyTo(destDirectory+"\\"+path,true);
						new FileInfo(destDirectory+"\\"+path).Attributes=file.Attributes;
					}
					catch (IOException e)
					{
						MessageBox.Show("Process failed: "+e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					}
				}
				else 
				{
					if (Directory.Exists(currentDirectory+"\\"+path))
					{
						// The top-level answer is passed down, so Yes overwrites inside folders
						// without asking.
						CopingObjects(path,destDirectory,currentDirectory,temp);
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Recreates curr\path under dest and copies the files in. Conflicts follow dialogResult:
		/// Yes overwrites, and No or None asks per file. The answer is passed down to subfolders.
		/// Cancel or an IO error returns false, which stops all levels above.
		/// </summary>
		private bool CopingObjects(string path, string dest, string curr,DialogResult dialogResult)
		{
			bool flag=true;
			try
			{
				// CreateDirectory returns an existing folder without error, so copying into a
				// folder of the same name merges into it.
				DirectoryInfo dic=Directory.CreateDirectory(dest+"\\"+path);
				dic.Attributes=new DirectoryInfo(curr+"\\"+path).Attributes;
				// Получаем файлы:
				FileInfo[] files = new DirectoryInfo(curr+"\\"+path).GetFiles();
				// Conflicts at this level only; each subfolder counts its own when it is still
				// asked with None.
				int number=0;
				foreach(FileInfo file in files)
				{
					if (File.Exists(dest+"\\"+path+"\\"+file.Name))
						number++;
				}
				if (dialogResult==DialogResult.None)
				{
					if (number>1)
						dialogResult=MessageBox.Show("Some files already exist. Do you want to rewrite them all (Yes) or to select manually (No)?","Question",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
				}
				foreach(FileInfo file in files)
				{
					if (File.Exists(dest+"\\"+path+"\\"+file.Name))
					{
						if (dialogResult!=DialogResult.Yes) 
						{
							DialogResult mdr=MessageBox.Show("The file \""+file.Name+"\" already exists. Do you want to rewrite it?\n","Question",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
							if (mdr==DialogResult.No) continue;	
							if (mdr==DialogResult.Cancel) return false;
							if (!DeleteObjectNonMessages(dest+"\\"+path+"\\"+file.Name)) continue;
						}
						else if (!DeleteObjectNonMessages(dest+"\\"+path+"\\"+file.Name)) continue;
					}
					try
					{
						file.CopyTo(dest+"\\"+path+"\\"+file.Name,true);
						new FileInfo(dest+"\\"+path+"\\"+file.Name).Attributes=file.Attributes;
					}
					catch (IOException e)
					{
						MessageBox.Show("Process failed: "+e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
						return false;
					}
				}
				// Извлекаем вложенные каталоги:
				DirectoryInfo[] smallDirs = new DirectoryInfo(curr+"\\"+path).GetDirectories();
				foreach(DirectoryInfo dir in smallDirs)
				{
					// Рекурсивно обходим вложенные каталоги:
					flag=CopingObjects(dir.Name,dest+"\\"+path,curr+"\\"+path,dialogResult);
					if (!flag) return false;
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Process failed: "+ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}
			return flag;
		}
		#endregion

		#region Move Folders

		/// <summary>
		/// Moves one file or folder like CopyObject. The file is moved instead of copied, and a
		/// folder is rebuilt at the destination by MovingObjects.
		/// </summary>
		public bool MoveObject(bool left,string pathDest, string pathSource)
		{
			string currentDirectory;
			
			if (left) 
			{
				currentDirectory=currentDirectory_Left;
			}
			else
			{
				currentDirectory=currentDirectory_Right;
			}
			
			string destDirectory=GetFullIOPath2(pathDest);
			
			if (destDirectory.ToLower()==currentDirectory.ToLower())
			{
				MessageBox.Show("You can't move the object to the initial folder!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return false;
			}
			
			FileInfo file=new FileInfo(currentDirectory+"\\"+pathSource);
			if (file.Exists)
			{
				if (System.IO.File.Exists(destDirectory+"\\"+pathSource))
				{
					if (MessageBox.Show("This file already exists. Do you want to rewrite it?","Question",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)==DialogResult.No) return false;
					// MoveTo does not overwrite, so a target the user agreed to replace is deleted
					// first.
					if (!DeleteObjectNonMessages(destDirectory+"\\"+pathSource)) return false;
				}
				try
				{
					file.MoveTo(destDirectory+"\\"+pathSource);
					new FileInfo(destDirectory+"\\"+pathSource).Attributes=file.Attributes;
				}
				catch (IOException e)
				{
					MessageBox.Show("Process failed: "+e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					return false;
				}
				return true;
			}
			if (Directory.Exists(currentDirectory+"\\"+pathSource))
			{
				if (MovingObjects(pathSource,destDirectory,currentDirectory,DialogResult.None)==true)
				{
					// Reported only when MovingObjects succeeds at every level.
					MessageBox.Show("The folder \""+pathSource+"\" was removed successfully!", "The folder was renamed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				return true;
			}

			return true;	
		}
		/// <summary>
		/// Moves each name like CopySeveralObject. Here the answer starts as No rather than None:
		/// with fewer than two conflicts every conflict is asked about one by one, and folders
		/// receive No, so MovingObjects asks per file rather than putting a bulk question.
		/// </summary>
		public bool MoveSeveralObject(bool left, string pathDest, ArrayList objects)
		{
			string currentDirectory;
			
			if (left) 
			{
				currentDirectory=currentDirectory_Left;
			}
			else
			{
				currentDirectory=currentDirectory_Right;
			}
			
			string destDirectory=GetFullIOPath2(pathDest);
			
			if (destDirectory.ToLower()==currentDirectory.ToLower())
			{
				MessageBox.Show("You can't move the objects to the initial folder!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return false;
			}

			int number=0;
			foreach(string path in objects)
			{
				if (File.Exists(destDirectory+"\\"+path)) number++;
			
			}
			DialogResult temp=DialogResult.No;
			if (number>1)
				temp=MessageBox.Show("Some files already exist. Do you want to rewrite them all (Yes) or to select manually (No)?","Question",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
			foreach(string path in objects)
			{
				FileInfo file=new FileInfo(currentDirectory+"\\"+path);
				if (file.Exists)
				{
					if (System.IO.File.Exists(destDirectory+"\\"+path))
					{
						if (temp==DialogResult.No) 
						{
							DialogResult mdr=MessageBox.Show("The file \""+path+"\" already exists. Do you want to rewrite it?\n","Question",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
							if (mdr==DialogResult.No) continue;	
							if (mdr==DialogResult.Cancel) return true;
							if (!DeleteObjectNonMessages(destDirectory+"\\"+path)) continue;
						}
						else 
						{
							if (!DeleteObjectNonMessages(destDirectory+"\\"+path)) continue;
						}
					}
					try
					{
						file.MoveTo(destDirectory+"\\"+path);
						new FileInfo(destDirectory+"\\"+path).Attributes=file.Attributes;
					}
					catch (IOException e)
					{
						MessageBox.Show("Process failed: "+e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					}
				}
				else 
				{
					if (Directory.Exists(currentDirectory+"\\"+path))
					{
						MovingObjects(path,destDirectory,currentDirectory,temp);
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Rebuilds curr\path under dest and moves the files, following dialogResult as
		/// CopingObjects does, then repeats for each subfolder.
		/// </summary>
		private bool MovingObjects(string path, string dest, string curr,DialogResult dialogResult)
		{
			bool flag=true;
			try
			{
				DirectoryInfo dic=Directory.CreateDirectory(dest+"\\"+path);
				dic.Attributes=new DirectoryInfo(curr+"\\"+path).Attributes;
				// Получаем файлы:
				FileInfo[] files = new DirectoryInfo(curr+"\\"+path).GetFiles();
				int number=0;
				foreach(FileInfo file in files)
				{
					if (File.Exists(dest+"\\"+path+"\\"+file.Name))
						number++;
				}
				if (dialogResult==DialogResult.None)
				{
					if (number>1)
						dialogResult=MessageBox.Show("Some files already exist. Do you want to rewrite them all (Yes) or to select manually (No)?","Question",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
				}
				foreach(FileInfo file in files)
				{
					if (File.Exists(dest+"\\"+path+"\\"+file.Name))
					{
						if (dialogResult!=DialogResult.Yes) 
						{
							DialogResult mdr=MessageBox.Show("The file \""+file.Name+"\" already exists. Do you want to rewrite it?\n","Question",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
							if (mdr==DialogResult.No) continue;	
							if (mdr==DialogResult.Cancel) return false;
							if (!DeleteObjectNonMessages(dest+"\\"+path+"\\"+file.Name)) continue;
						}
						else if (!DeleteObjectNonMessages(dest+"\\"+path+"\\"+file.Name)) continue;
					}
					try
					{
						file.MoveTo(dest+"\\"+path+"\\"+file.Name);
						new FileInfo(dest+"\\"+path+"\\"+file.Name).Attributes=file.Attributes;
					}
					catch (IOException e)
					{
						MessageBox.Show("Process failed: "+e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
						return false;
					}
				}
				// Извлекаем вложенные каталоги:
				DirectoryInfo di=new DirectoryInfo(curr+"\\"+path);
				DirectoryInfo[] smallDirs = di.GetDirectories();
				foreach(DirectoryInfo dir in smallDirs)
				{
					// Рекурсивно обходим вложенные каталоги:
					flag=MovingObjects(dir.Name,dest+"\\"+path,curr+"\\"+path,dialogResult);
					if (!flag) return false;
				}

				// The source folder is removed only when no files are left in it, which keeps
				// folders that still hold skipped files. Delete without arguments also needs the
				// folder to have no subfolders; otherwise it throws into the catch below, which
				// returns false.
				if (di.GetFiles().Length==0) di.Delete();
			}
			catch(Exception ex)
			{
				MessageBox.Show("Process failed: "+ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return false;
			}
			return flag;
		}
		#endregion
		#endregion
	}
}
