/*
 * Validates stored license data against this machine and builds an encrypted installation ID for
 * requesting it. LoadActivationData looks for stored data in files, then in the registry, and
 * passes each candidate to DecodeActivationData. That method checks a format GUID and a trailing
 * SHA-512 hash, reads names, dates and a license code, and creates an instance whose
 * CheckActivationUIDs compares 16-byte ID slots with values computed now. Hardware IDs come from
 * WMI properties hashed with MD5. BuildInstallationId packs the same IDs plus a compressed WMI
 * dump, hashes the result and RSA-encrypts it block by block. CopyActivationDataToStorages writes
 * received data back to the same stores.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.IO.Compression;

using GALDELIX;
using Microsoft.Win32;
using VK_UTSW_Ver8;

namespace SWL2
{
	sealed internal class ActivationCheckerX
	{
		/// <summary>
		/// Raw 16 bytes of the program GUID. They are the expected Software slot value and the
		/// second slot of both installation IDs.
		/// </summary>
		static readonly byte[] S_MySoftwareGuid = new Guid(Program.S_MySoftwareGuidStr).ToByteArray();
		/// <summary>
		/// Every ID slot is exactly this many bytes, the size of an MD5 digest or a GUID.
		/// </summary>
		const int C_UIdSize = 16;
		/// <summary>
		/// Marker that DecodeActivationData requires in the first 16 bytes of stored data, and that
		/// BuildInstallationId writes first.
		/// </summary>
		static readonly byte[] S_MyDataFormatGuid = new Guid("54150E7C-1B24-4EFB-971E-D4DE25AB9BB8").ToByteArray();

		/// <summary>
		/// The numeric value selects a 16-byte slot at m_stringsBytes + 16 * value. CPU (0) starts
		/// at m_stringsBytes and Software (7) at m_stringsBytes + 112. The nine values fill the 144
		/// bytes that DecodeActivationData treats as C_UIdSize * 9.
		/// </summary>
		enum TargetUID_enum
		{
			CPU,    // Uid процессора
			MB,     // Uid материнской платы
			BIOS,   // Uid BIOS   
			ROM,    // UId жесткого диска  
			R1,     // UId R1 if exist
			R2,     // UId R2 if exist
			R3,     // UId R3 if exist
			Software,
			SoftwareCopy,
		}

		/// <summary>
		/// Offset of the UID table in DataBuffer, derived in the constructor from the tail of the
		/// data.
		/// </summary>
		readonly int m_stringsBytes;
		/// <summary>
		/// The whole decoded activation data, including its trailing 64-byte hash; this class only
		/// reads it.
		/// </summary>
		readonly byte[] DataBuffer;

		/// <summary>
		/// Finds the table start by walking back from the end. The last 64 bytes are the hash, the
		/// two bytes before them hold a little-endian size, and 166 + size + 2 bytes lie between
		/// the table start and the hash. Example: 1000 bytes with 0x10, 0x00 before the hash give
		/// pureDataLen 936, size 16 and m_stringsBytes 936 - 184 = 752. Input shorter than 66 bytes
		/// makes an index negative and throws.
		/// </summary>
		ActivationCheckerX(byte[] actDataRaw)
		{
			int pureDataLen = actDataRaw.Length - 64;
			int unknownSectorSize = (actDataRaw[pureDataLen - 1] << 8) | actDataRaw[pureDataLen - 2];
			m_stringsBytes = pureDataLen - (166 + unknownSectorSize + 2);
			DataBuffer = actDataRaw;
		}

		private bool GetUserUIDs(TargetUID_enum _uidType, byte[] bufForUId)
		{
			return false;
		}

		//  Проверка каждого UID лицензии
		private bool? CheckTargetUID(TargetUID_enum _uidType, out string getIdResultMsg)
		{
			// Returns null when the slot is not verified, false when the installed ID could not be
			// read or differs, and true when all 16 bytes match. Whether the slot is verified
			// depends on the first 16 bytes of DataBuffer: if all are zero, the result stays null.
			getIdResultMsg = null;
			bool? checkResult = null;   //  Enabled - result:  true / false

			//  - Если первые 16 байтов нулевые - значит данный UID НЕ верифицируется.. 
			int lengthOfTargetUID = 0;
			// The bound on DataBuffer.Length keeps a short buffer from being overrun.
			for (int i = 0; (i < C_UIdSize) && (i < DataBuffer.Length); i++)
			{
				if (DataBuffer[i] != (byte)0)
					lengthOfTargetUID++;
			}

			if (lengthOfTargetUID != 0)
			{
				// From here the UID counts as verified, so every later outcome is true or false,
				// never null.
				checkResult = false;

				byte[] installedUID = new byte[C_UIdSize];
				//  - Получим установленный UID для проверки.. ->
				switch (_uidType)
				{
					// Each getter writes an MD5 digest into installedUID at offset 0 and returns
					// diagnostic text; a buffer it does not write stays all zero.
					case TargetUID_enum.BIOS:
						getIdResultMsg = GetBiosID(installedUID, 0);
						break;

					case TargetUID_enum.CPU:
						getIdResultMsg = GetProcessorsIDs(installedUID, 0);
						break;

					case TargetUID_enum.MB:
						getIdResultMsg = GetMainboardID(installedUID, 0);
						break;

					case TargetUID_enum.ROM:
						getIdResultMsg = GetRomID(installedUID, 0);
						break;

					case TargetUID_enum.Software:
						// Software needs no lookup, because the program GUID itself is the
						// installed value.
						Buffer.BlockCopy(S_MySoftwareGuid, 0, installedUID, 0, S_MySoftwareGuid.Length);
						getIdResultMsg = null;
						break;

					default:
						// For the remaining types the message names the UID type that has no
						// value.
						if (!GetUserUIDs(_uidType, installedUID))
							getIdResultMsg = "UID '" + _uidType + "' не задан";
						break;
				}


				// The comparison runs only when no message came back; the Software case clears the
				// message to null.
				if (string.IsNullOrEmpty(getIdResultMsg))
				{
					// Example: for Software (7) with m_stringsBytes 752, the stored slot spans
					// bytes 864 to 879.
					int activateDataStartPos = m_stringsBytes + installedUID.Length * (int)_uidType;
					int equalCount = 0;
					for (int i = 0; i < installedUID.Length; i++)
					{
						if (DataBuffer[activateDataStartPos + i] == (byte)0)
						{
							lengthOfTargetUID++;
						}
						if (DataBuffer[activateDataStartPos + i] == installedUID[i])
						{
							equalCount++;
						}
					}
					// All 16 bytes must match; one differing byte gives false.
					checkResult = equalCount == installedUID.Length;
				}
			}

			return checkResult;
		}

		// Проверка - выполним валидацию лицензии
		private bool CheckActivationUIDs(out string summaryResult)
		{
			// Returns true only when at least one check gave a non-null result and, after the
			// tolerance rules below, no failures remain. summaryResult collects the messages of
			// failed checks, one per line.
			summaryResult = string.Empty;
			string uidLastCheckResult;
			int errCount = 0;
			int testedUIDCount = 0;

			// One entry per element of verifyPath, in the same order.
			bool?[] uidTestResults = new bool?[8];
			TargetUID_enum[] verifyPath = new [] {
				TargetUID_enum.Software,
				TargetUID_enum.R1, 
				TargetUID_enum.R2, 
				TargetUID_enum.R3,
				TargetUID_enum.ROM,
				TargetUID_enum.BIOS, 
				TargetUID_enum.MB, 
				TargetUID_enum.CPU
			};

			for (int i = 0; i < verifyPath.Length; i++)
			{
				uidTestResults[i] = CheckTargetUID(TargetUID_enum.Software, out uidLastCheckResult);

				// A null result counts neither as tested nor as failed.
				if (uidTestResults[i] != null)
				{
					testedUIDCount++;
					if (!((bool)uidTestResults[i]))
					{
						errCount++;
						if (!string.IsNullOrEmpty(uidLastCheckResult))
						{
							summaryResult += uidLastCheckResult;
							summaryResult += "\r\n";
						}
					}
				}
			}

			// Positions follow verifyPath order, where 6 is MB and 7 is CPU. A passing entry at 6
			// forgives one failure when entry 7 failed. Example: errCount 1, [6] true and [7]
			// false give errCount 0.
			if ((errCount != 0) && (uidTestResults[6] == true) && (uidTestResults[7] == false))
			{
				errCount--;
			}

			// The same tolerance applies to position 4 (ROM), so one passing entry at 6 can cancel
			// up to two failures.
			if ((errCount != 0) && (uidTestResults[6] == true) && (uidTestResults[4] == false))
			{
				errCount--;
			}

			return ((testedUIDCount != 0) && (errCount == 0));
		}

		/// <summary>
		/// Hashes the UTF-16LE bytes of idStr with MD5 and copies the 16-byte digest into outBuffer
		/// at offset, which needs 16 bytes of room.
		/// </summary>
		static void CalculateAndCopy16bytesHashCode(string idStr, byte[] outBuffer, int offset)
		{
			MD5 md5 = MD5.Create();
			byte[] tmpData = md5.ComputeHash(System.Text.Encoding.Unicode.GetBytes(idStr));
			Buffer.BlockCopy(tmpData, 0, outBuffer, offset, C_UIdSize);
		}

		//  Получение ID основной платы
		static string GetMainboardID(byte[] outBuffer, int offset)
		{
			// Returns a header plus every non-null property as "name: value" lines; the ID itself
			// goes only into outBuffer.
			string getIdResultMsg = "\r\nBaseBoard\r\n";
			ManagementClass mangnmt = new ManagementClass("Win32_BaseBoard");
			try
			{
				ManagementObjectCollection mcol = mangnmt.GetInstances();

				string manufacturer = string.Empty;
				string product = string.Empty;
				string serial = string.Empty;
				string version = string.Empty;

				// With several board instances, each property keeps the value from the last
				// instance that has it.
				foreach (ManagementObject mo in mcol)
				{
					foreach (PropertyData pd in mo.Properties)
					{
						if (pd.Value != null)
						{
							getIdResultMsg += pd.Name + ": " + pd.Value.ToString() + "\r\n";

							switch (pd.Name)
							{
								case "Manufacturer":
									manufacturer = pd.Value.ToString();
									break;

								case "Product":
									product = pd.Value.ToString();
									break;

								case "SerialNumber":
									serial = pd.Value.ToString();
									break;

								case "Version":
									version = pd.Value.ToString();
									break;
							}
						}
					}
				}

				// Example: manufacturer "A", product "B", an empty serial and version "C" hash the
				// string "ABC". When all four are empty, nothing is written and outBuffer keeps
				// its previous bytes.
				string computerIdStr = manufacturer + product + serial + version;
				if (computerIdStr.Length != (int)0)
				{
					CalculateAndCopy16bytesHashCode(computerIdStr, outBuffer, offset);
				}
			}
			catch (Exception exGet)
			{
				// WMI failures are appended to the returned text instead of propagating.
				getIdResultMsg += exGet.Message;
			}

			return getIdResultMsg;
		}


		//  Получение ID BIOS
		static string GetBiosID(byte[] outBuffer, int offset)
		{
			// Works like GetMainboardID, but the ID string is only the Manufacturer value of the
			// last BIOS instance that has one.
			string getIdResultMsg = "\r\nBIOS\r\n";

			ManagementClass mangnmt = new ManagementClass("Win32_BIOS");
			try
			{
				ManagementObjectCollection mcol = mangnmt.GetInstances();
				string biosIdStr = string.Empty;  //  BIOSId
				foreach (ManagementObject mo in mcol)
				{
					foreach (PropertyData pd in mo.Properties)
					{
						if (pd.Value != null)
						{
							getIdResultMsg += pd.Name + ": " + pd.Value.ToString() + "\r\n";

							if ((pd.Name == "Manufacturer") && (pd.Value != null))
								biosIdStr = pd.Value.ToString();
						}
					}
				}

				if (biosIdStr.Length != (int)0)
				{
					CalculateAndCopy16bytesHashCode(biosIdStr, outBuffer, offset);
				}
			}
			catch (Exception exGet)
			{
				getIdResultMsg += exGet.Message;
			}
			return getIdResultMsg;
		}


		//  Получение процессорного ID
		static string GetProcessorsIDs(byte[] outBuffer, int offset)
		{
			// The ID string joins DeviceID, Manufacturer and ProcessorId of each processor in
			// enumeration order. With two processors, six values are hashed in sequence. The
			// per-processor variables reset on each pass, so a missing property does not carry
			// over from the previous processor.
			string getIdResultMsg = "\r\nProcessor\r\n";
			ManagementClass mangnmt = new ManagementClass("Win32_Processor");
			try
			{
				string computerIdStr = string.Empty;
				ManagementObjectCollection mcol = mangnmt.GetInstances();

				foreach (ManagementObject mo in mcol)
				{
					string manufacturer = string.Empty;
					string procIdUnique = string.Empty;
					string deviceId = string.Empty;

					foreach (PropertyData pd in mo.Properties)
					{
						if (pd.Value != null)
						{
							getIdResultMsg += pd.Name + ": " + pd.Value.ToString() + "\r\n";
							switch (pd.Name)
							{
								case "DeviceID":     // Номер процессора (0,1,2...)
									deviceId = pd.Value.ToString();
									break;

								case "Manufacturer":  // Производитель
									manufacturer = pd.Value.ToString();
									break;

								case "ProcessorId":   // Процессор ID
									procIdUnique = pd.Value.ToString();
									break;
							}
						}
					}
					computerIdStr += deviceId + manufacturer + procIdUnique;
				}

				if (computerIdStr.Length != (int)0)
				{
					CalculateAndCopy16bytesHashCode(computerIdStr, outBuffer, offset);
				}
			}
			catch (Exception exGet)
			{
				getIdResultMsg += exGet.Message;
			}
			return getIdResultMsg;
		}

		static string GetRomID(byte[] outBuffer, int offset)
		{
			// Collects every non-null property of all logical disks, disk drives and partitions
			// into the returned text, under three section headers.
			string getIdResultMsg = "\r\nRomID\r\n";

			DriveInfo dr = new DriveInfo(Path.GetPathRoot(Assembly.GetExecutingAssembly().Location));

			ManagementClass ldmgnmt = new ManagementClass("Win32_LogicalDisk");
			ManagementClass dmgnmt = new ManagementClass("Win32_DiskDrive");
			ManagementClass pmgnmt = new ManagementClass("Win32_DiskPartition");

			// A WMI exception stops the listing at that point and its message is appended.
			try
			{
				ManagementObjectCollection lcol = ldmgnmt.GetInstances();
				ManagementObjectCollection dcol = dmgnmt.GetInstances();
				ManagementObjectCollection pcol = pmgnmt.GetInstances();

				getIdResultMsg += "\r\nListLogicalDisk\r\n";
				foreach (ManagementObject mo in lcol)
				{
					foreach (PropertyData pd in mo.Properties)
					{
						if (pd.Value != null)
						{
							getIdResultMsg += pd.Name + ": " + pd.Value.ToString() + "\r\n";
						}
					}
				}

				getIdResultMsg += "\r\nListDiskDrive\r\n";
				foreach (ManagementObject mo in dcol)
				{
					foreach (PropertyData pd in mo.Properties)
					{
						if (pd.Value != null)
						{
							getIdResultMsg += pd.Name + ": " + pd.Value.ToString() + "\r\n";
						}
					}
				}

				getIdResultMsg += "\r\nListDiskPartition\r\n";
				foreach (ManagementObject mo in pcol)
				{
					foreach (PropertyData pd in mo.Properties)
					{
						if (pd.Value != null)
						{
							getIdResultMsg += pd.Name + ": " + pd.Value.ToString() + "\r\n";
						}
					}
				}
			}
			catch (Exception exGet)
			{
				getIdResultMsg += exGet.Message;
			}
			return getIdResultMsg;
		}

		/// <summary>
		/// Builds a 48-byte block of program GUID, mainboard hash and CPU hash, and returns its MD5
		/// as 32 uppercase hex digits. A missing mainboard or CPU ID leaves its 16 bytes zero, so
		/// the result keeps the same length.
		/// </summary>
		public static string GetMyShortInstallationId()
		{
			// Данные, которые состоят из
			// S_MySoftwareGuid, MainBoardId, CPUId

			byte[] dataRaw = new byte[3 * C_UIdSize];
			int offset = 0;

			Buffer.BlockCopy(S_MySoftwareGuid, 0, dataRaw, offset, S_MySoftwareGuid.Length);
			offset += C_UIdSize;
			GetMainboardID(dataRaw, offset);
			offset += C_UIdSize;
			GetProcessorsIDs(dataRaw, offset);

			MD5 md5 = MD5.Create();
			byte[] hashResult = md5.ComputeHash(dataRaw);
			// BitConverter yields pairs like "AB-CD"; dropping the dashes leaves 32 characters for
			// the 16-byte hash.
			return BitConverter.ToString(hashResult).ToUpper().Replace("-", string.Empty);
		}

		/// <summary>
		/// Produces the encrypted request blob in this order: ten 16-byte slots, Deflate-compressed
		/// diagnostic text and its two-byte length, a SHA-512 of all that, and a two-byte length in
		/// front. The whole is then padded with random bytes and RSA-encrypted in fixed-size
		/// chunks.
		/// </summary>
		public static byte[] BuildInstallationId()
		{
			// No user UIDs are set here, so their three slots stay zero.
			byte[] userUid1 = null;
			byte[] userUid2 = null;
			byte[] userUid3 = null;

			List<byte> RawData = new List<byte>();
			// Slot order: format GUID, program GUID, ThisCopyID, mainboard, BIOS, CPU, ROM, then
			// three user UIDs, 160 bytes in all.
			byte[] dataRaw = new byte[10 * C_UIdSize];
			int offset = 0;

			Buffer.BlockCopy(S_MyDataFormatGuid, 0, dataRaw, offset, S_MyDataFormatGuid.Length);
			offset += C_UIdSize;
			Buffer.BlockCopy(S_MySoftwareGuid, 0, dataRaw, offset, S_MySoftwareGuid.Length);
			offset += C_UIdSize;

			string mbId = null;
			string biosId = null;
			string cpuId = null;
			string rom_mbId = null;

			byte[] thisCopyID = null;

			try
			{
				// The ThisCopyID file beside the assembly is copied verbatim into the third slot;
				// a missing or unreadable file leaves that slot zero.
				string pathTofile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ThisCopyID");
				if (File.Exists(pathTofile))
				{
					thisCopyID = File.ReadAllBytes(pathTofile);
				}
			}
			catch
			{
				thisCopyID = null;
			}

			if (thisCopyID != null)
				Buffer.BlockCopy(thisCopyID, 0, dataRaw, offset, thisCopyID.Length);

			// Offsets advance by 16 even when a getter writes nothing, so every slot keeps a fixed
			// position.
			offset += C_UIdSize;
			mbId = GetMainboardID(dataRaw, offset);

			offset += C_UIdSize;
			biosId = GetBiosID(dataRaw, offset);

			offset += C_UIdSize;
			cpuId = GetProcessorsIDs(dataRaw, offset);

			offset += C_UIdSize;
			rom_mbId = GetRomID(dataRaw, offset);

			offset += C_UIdSize;

			if (userUid1 != null)
			{
				Buffer.BlockCopy(userUid1, 0, dataRaw, offset, userUid1.Length);
			}

			offset += C_UIdSize;

			if (userUid2 != null)
			{
				Buffer.BlockCopy(userUid2, 0, dataRaw, offset, userUid2.Length);
			}

			offset += C_UIdSize;

			if (userUid3 != null)
			{
				Buffer.BlockCopy(userUid3, 0, dataRaw, offset, userUid3.Length);
			}

			offset += C_UIdSize;

			RawData.AddRange(dataRaw);

			// Compressed bytes collect here; the using block below must end, flushing the Deflate
			// data, before they are read.
			MemoryStream estreamCompress = new MemoryStream();
			// Do compress of inline data
			using (DeflateStream compressor = new DeflateStream(estreamCompress, CompressionMode.Compress,
				/*leaveOpen*/ false))
			{
				// The text is the OS version plus the four WMI dumps, cut to 32000 characters
				// (64000 bytes as UTF-16LE) before compression.
				string inputInfo = Environment.OSVersion.VersionString;
				inputInfo += "\r\n";

				if (!string.IsNullOrEmpty(mbId))
					inputInfo += mbId;
				if (!string.IsNullOrEmpty(biosId))
					inputInfo += biosId;
				if (!string.IsNullOrEmpty(cpuId))
					inputInfo += cpuId;
				if (!string.IsNullOrEmpty(rom_mbId))
					inputInfo += rom_mbId;

				if (inputInfo.Length >= 32000)
					inputInfo = inputInfo.Substring(0, 32000);
				byte[] dataBuffer = System.Text.Encoding.Unicode.GetBytes(inputInfo);
				compressor.Write(dataBuffer, 0, dataBuffer.Length);
			}

			byte[] compressedData = estreamCompress.GetBuffer();
			RawData.AddRange(compressedData);
			// The length follows the data little-endian, low byte first.
			RawData.Add((byte)(compressedData.Length & 0xFF));
			RawData.Add((byte)(compressedData.Length >> 8));

			// The 64-byte SHA-512 covers the slots, the compressed data and its length, and is
			// appended after them.
			byte[] hashResult = SHA512.Create().ComputeHash(RawData.ToArray());
			RawData.AddRange(hashResult);
			// On the .NET Framework this default factory returns an RSA instance. Only a public
			// key is loaded below, so the instance can encrypt but not decrypt.
			AsymmetricAlgorithm testRSA = AsymmetricAlgorithm.Create();

			testRSA.FromXmlString("<RSAKeyValue>" +
				"<Modulus>z3rav4/SnJZg+mx7MDovTxqbQ/f1fFMWKOi2VJY5GOoWv8kXIwZFtPp0kjCfp2aTguGwSNwAPep3drzas7g2vpVfYDWS1EkLL4wQiXpTbOM2uGsBsG3spZ0HgF1r4LqECFDxMvvnbm3qGwbRMCS7CaP1CaZr1YpOxcrM2f61k+E=</Modulus>" +
				"<Exponent>AQAB</Exponent>" +
				"</RSAKeyValue>");

			// PKCS#1 v1.5 key-exchange formatting encrypts each chunk with the public key; each
			// output is one key length long.
			RSAPKCS1KeyExchangeFormatter encryHelper = new RSAPKCS1KeyExchangeFormatter(testRSA);
			// The total length is stored in front, low byte first. Inserting the high byte at 0
			// and then the low byte at 0 leaves low at index 0 and high at index 1.
			int dataLength = RawData.Count;
			// Insert to first positions: (dataLength >> 8);
			RawData.Insert(0, (byte)(dataLength >> 8));
			// And:
			RawData.Insert(0, (byte)(dataLength & 0xff));

			// The chunk size is half the key length in bytes, below the PKCS#1 v1.5 limit of key
			// length minus 11, and padding aligns the data to four chunks. Example: a 2048-bit key
			// gives 128-byte chunks and 512-byte alignment.
			int dataSize = testRSA.KeySize / 8 / 2;
			int maxDataSize = dataSize * 4;

			/// Дополним данные случайными байтами до кратной длины блока..
			int blockLength = RawData.Count % maxDataSize;
			if (blockLength != 0)
			{
				blockLength = maxDataSize - blockLength;
				RandomNumberGenerator rndGenerator = RandomNumberGenerator.Create();
				byte[] tmpBuff = new byte[blockLength];
				rndGenerator.GetBytes(tmpBuff);
				RawData.AddRange(tmpBuff);
			}

			/// Шифруем весь массив данных по блокам
			List<byte> encriptResult = new List<byte>();

			byte[] tmpData = new byte[dataSize];

			// Because the padded length is a multiple of four chunks, every copy takes a full
			// chunk. Under a 2048-bit key, each 128-byte chunk becomes 256 encrypted bytes.
			for (int i = 0; i < RawData.Count; i += dataSize)
			{
				RawData.CopyTo(i, tmpData, 0, dataSize);
				byte[] encriptedData = encryHelper.CreateKeyExchange(tmpData);
				encriptResult.AddRange(encriptedData);
			}

			return encriptResult.ToArray();
		}


#region Менеджеры хранения данных

		/// <summary>
		/// Returns two candidate paths, either of which may be null. [0] lies under the common
		/// application data folder, in a subfolder named by the program GUID; [1] lies next to the
		/// executing assembly. A service gets no [0]. Otherwise [1] is dropped when the folder of
		/// [0] equals Program Files or Program Files (x86), compared case-insensitively.
		/// </summary>
		static string[] GetActivationFileNames(bool runAsService)
		{
			string[] activationFiles = new string[2];
			//activationFiles[0] - читается, если программа "не сервис"!
			activationFiles[0] = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Program.S_MySoftwareGuidStr, "ActivationData.vk2");
			//activationFiles[1] - читается всегда..
			activationFiles[1] = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ActivationData.vk2");

			if (runAsService)
			{
				activationFiles[0] = null;
			}
			else
			{
				string programDataDir = Path.GetDirectoryName(activationFiles[0]);
				string pfDir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
				string pfx86Dir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);

				if (string.Compare(programDataDir, pfDir, /*ignoreCase*/ true) == 0 ||
					string.Compare(programDataDir, pfx86Dir, /*ignoreCase*/ true) == 0)
					activationFiles[1] = null;
			}
			return activationFiles;
		}

		/// <summary>
		/// Two roots in lookup order, current user then local machine; a service gets only the
		/// local machine root.
		/// </summary>
		static RegistryKey[] GetActivationRegistryKeys(bool runAsService)
		{
			RegistryKey[] activationStores = new RegistryKey[2];
			//activationStores[0] - читается, если программа "не сервис"!
			activationStores[0] = Registry.CurrentUser;
			activationStores[1] = Registry.LocalMachine;

			if (runAsService)
				activationStores[0] = null;
			return activationStores;
		}

		/// <summary>
		/// Expected layout: a 16-byte format GUID, a two-byte little-endian length n, n plain
		/// bytes, then 257-byte chunks that each contribute one byte. The joined bytes must end
		/// with a SHA-512 of everything before them. Only when the GUID and the hash match is the
		/// content parsed; otherwise the result is null and checkTargetError is set.
		/// </summary>
		static CommonLicenseInfo DecodeActivationData(byte[] activationData2, out string checkTargetError)
		{
			checkTargetError = null;

			// Проверка начала файла - guid формата
			bool confirmdtive1 = activationData2.Length > S_MyDataFormatGuid.Length;
			bool confirmdtive2 = false;
			List<byte> activationData = null;

			// The loop stops at the first mismatch because confirmdtive1 is part of its condition;
			// data of 16 bytes or less fails at once.
			for (int i = 0; confirmdtive1 && i < S_MyDataFormatGuid.Length && i < C_UIdSize; i++)
			{
				confirmdtive1 = activationData2[i] == S_MyDataFormatGuid[i];
			}

			if (confirmdtive1)
			{
				try
				{
					int dataOffset = S_MyDataFormatGuid.Length;
					// Читаем первые два байта - длина данных.. 
					int dataLength = (int)activationData2[dataOffset] + ((int)activationData2[dataOffset + 1] << 8);
					dataOffset += 2;
					// Everything after the plain part counts as chunk data; zero or fewer bytes
					// leave confirmdtive2 false.
					int cryptedDataLength = activationData2.Length - dataOffset - dataLength;
					if (cryptedDataLength > 0)
					{
						activationData = new List<byte>(dataLength + cryptedDataLength);

						for (int i = 0; i < dataLength; i++)
							activationData.Add(activationData2[dataOffset + i]);

						dataOffset += dataLength;
						// Each chunk's first byte is an index into the rest of that chunk.
						// Example: a chunk starting at position p with first byte 5 contributes
						// the byte at p + 6. An index that lands past the array throws, and the
						// catch below handles it.
						for (int i = 0; i < cryptedDataLength; i += 257)
						{
							int byteIndex = (dataOffset + i) + 1 + ((int)activationData2[(dataOffset + i)]);
							activationData.Add(activationData2[byteIndex]);
						}

						// Проверка хэша SHA512
						byte[] arrayToCompute = activationData.ToArray();
						// The last 64 bytes must equal the SHA-512 of all preceding bytes. Fewer
						// than 64 bytes make the offset negative, which ends in the catch.
						int hashDataOffset = arrayToCompute.Length - 64;
						byte[] computedHash = SHA512.Create().ComputeHash(arrayToCompute, 0, hashDataOffset);
						confirmdtive2 = computedHash.Length == 64;
						for (int i = 0; (i < computedHash.Length) && confirmdtive2; i++)
						{
							confirmdtive2 = computedHash[i] == arrayToCompute[hashDataOffset + i];
						}
					}
				}
				catch
				{
					confirmdtive2 = false;
				}
			}
			CommonLicenseInfo result = null;

			if (confirmdtive1 && confirmdtive2)
			{
				byte[] decrytpedActivationData = activationData.ToArray();
				// Same tail arithmetic as the constructor. After pureDataLen2 come 144 bytes of
				// UID slots, start and end tick counts at +144 and +152, a 4-byte license code at
				// +160, two unread bytes at +164, the extended data at +166, and then its two-byte
				// size.
				int pureDataLen = decrytpedActivationData.Length - 64;
				int unknownSectorSize = decrytpedActivationData[pureDataLen - 1] << 8;
				unknownSectorSize |= decrytpedActivationData[pureDataLen - 2];
				int pureDataLen2 = pureDataLen - (166 + unknownSectorSize + 2);

				byte[] extendedData = null;
				if (unknownSectorSize > 0)
				{
					//  Копируем внешние данные
					extendedData = new byte[unknownSectorSize];
					Buffer.BlockCopy(decrytpedActivationData, pureDataLen2 + (C_UIdSize * 9) + 20 + 2, extendedData, 0, unknownSectorSize);
				}

				DateTime nowDate = DateTime.Today;

				Convert8BytesBlock bufferHelper;
				bufferHelper = new Convert8BytesBlock();

				// Tick counts are read as little-endian 64-bit integers. A value outside the
				// DateTime range throws out of this method, and LoadActivationData swallows that
				// exception.
				bufferHelper.LoadBytes_8(decrytpedActivationData, pureDataLen2 + (C_UIdSize * 9)
					, BytesOrder.LE8_12345678);

				DateTime licenseStartDate = new DateTime(bufferHelper.SignedQWord0);

				bufferHelper.LoadBytes_8(decrytpedActivationData, pureDataLen2 + (C_UIdSize * 9) + 8
					, BytesOrder.LE8_12345678);

				DateTime licenseEndDate = new DateTime(bufferHelper.SignedQWord0);

				// The user name sits at fixed positions: a little-endian byte count at 254-255 and
				// UTF-16LE text from 256.
				int actUserNameLength = (int)decrytpedActivationData[254] + ((int)decrytpedActivationData[255] << 8);
								
				string actUserName = actUserNameLength == 0 ? null : System.Text.Encoding.Unicode.GetString(decrytpedActivationData, 256, actUserNameLength);
				
				bufferHelper.LoadBytes_4(decrytpedActivationData, pureDataLen2 + (C_UIdSize * 9) + C_UIdSize
					, BytesOrder.LE4_1234);

				uint actLicCode = bufferHelper.DWord0;
				ActivationCheckerX actCheck = new ActivationCheckerX(decrytpedActivationData);
				string checkActivationUIdsResult;
				bool activationUIdsOk = actCheck.CheckActivationUIDs(out checkActivationUIdsResult);

				if (activationUIdsOk)
				{
					// If start is before end, today must fall in [start, end). Otherwise a
					// MaxValue start or a MinValue end acts as an open bound, and any other pair
					// leaves the UID verdict unchanged. Example: a MaxValue start with an end in
					// the future allows runs until that day.
					if (licenseStartDate < licenseEndDate)
					{
						activationUIdsOk = (licenseStartDate <= nowDate && nowDate < licenseEndDate);
					}
					else
					{
						if (licenseStartDate != DateTime.MaxValue && licenseEndDate == DateTime.MinValue)
						{
							activationUIdsOk = licenseStartDate <= nowDate;
						}

						if (licenseStartDate == DateTime.MaxValue && licenseEndDate != DateTime.MinValue)
						{
							activationUIdsOk = nowDate < licenseEndDate;
						}
					}
				}

				// Either way the prefix ends up in front of the UID messages; when there were
				// none, only the prefix remains.
				if (activationUIdsOk)
				{
					checkActivationUIdsResult = "Запуск программы разрешен";
				}
				else
				{
					if (string.IsNullOrEmpty(checkActivationUIdsResult))
					{
						checkActivationUIdsResult = "Запуск программы запрещён. " + checkActivationUIdsResult;
					}
					else
					{
						checkActivationUIdsResult = checkActivationUIdsResult.Insert(0, "Запуск программы запрещён. ");
					}
				}

				// Contract number: byte count at 1, UTF-16LE text from 128. The first string has
				// its byte count at 0 and text from 2. Each count is one byte, so each string is
				// at most 255 bytes.
				int actContractNumberLength = (int)decrytpedActivationData[1];
				string actContractNumberStr = actContractNumberLength == 0 ? null : System.Text.Encoding.Unicode.GetString(decrytpedActivationData, 128, actContractNumberLength);

				// A result is returned even when activation failed; the verdict and its message go
				// in as the second and third arguments.
				result = new CommonLicenseInfo(decrytpedActivationData[0] == 0 ? null : System.Text.Encoding.Unicode.GetString(decrytpedActivationData, 2, decrytpedActivationData[0]),
					activationUIdsOk, checkActivationUIdsResult, null, actLicCode, actContractNumberStr,
					licenseStartDate, licenseEndDate, actUserName, extendedData);
			}
			else
			{
				checkTargetError = "Формат файла не опознан";
			}

			return result;
		}

		/// <summary>
		/// Загружает информацию об активации программы 
		/// (если программа не активирована - информация будет не инициализирована)
		/// </summary>
		public static CommonLicenseInfo LoadActivationData(bool runAsService, out string checkTargetError)
		{
			// Files are tried first, in GetActivationFileNames order, and the first one that
			// decodes wins. I/O and decoding exceptions are swallowed so the next source is tried.
			checkTargetError = null;

			bool activationOk = false;
			byte[] data = null;
			CommonLicenseInfo result = null;

			string[] activationFiles = GetActivationFileNames(runAsService);
			for (int i = 0; result == null && i < activationFiles.Length; i++)
			{
				try
				{
					if (activationFiles[i] != null && File.Exists(activationFiles[i]))
					{
						data = File.ReadAllBytes(activationFiles[i]);
						CommonLicenseInfo res = DecodeActivationData(data, out  checkTargetError);
						if (res != null)
							result = res;
					}
				}
				catch
				{ }
			}

			// The registry is read only when no file decoded. A missing SOFTWARE key, program-GUID
			// key or value raises an exception that is skipped.
			if (result == null)
			{
				// Проверяем ключ активации (из REGISTRY)
				RegistryKey[] activationStores = GetActivationRegistryKeys(runAsService);
				RegistryKey activationStore = null;
				for (int i = 0; i < activationStores.Length && !activationOk; i++)
				{
					if (activationStores[i] != null)
					{
						activationStore = activationStores[i];
						try
						{
							RegistryKey swKey = activationStore.OpenSubKey("SOFTWARE");
							RegistryKey vkSwKey = swKey.OpenSubKey(Program.S_MySoftwareGuidStr);
							data = vkSwKey.GetValue("ActivationDataVK2") as byte[];
							vkSwKey.Close();
							swKey.Close();

							// checkTargetError keeps the message of the most recent decode
							// attempt, replacing any earlier one.
							CommonLicenseInfo res = DecodeActivationData(data, out checkTargetError);
							if (res != null)
								result = res;
						}
						catch
						{ }
					}
				}
			}

			// The generic message is used when nothing decoded and the last decode attempt, if
			// any, left no message.
			if (result == null && checkTargetError == null)
				checkTargetError = "Лицензия не найдена";

			return result;
		}

		/// <summary>
		/// Writes actData to every non-null path from GetActivationFileNames, creating folders as
		/// needed. If copyToRegistry is set, it also writes a binary value under
		/// SOFTWARE\&lt;program GUID&gt; of one registry root. Returns an empty string on full
		/// success, otherwise one exception message per failed store.
		/// </summary>
		public static string CopyActivationDataToStorages(bool runAsService, byte[] actData, bool copyToFiles, bool copyToRegistry)
		{
			string copyResult = string.Empty;

			string[] activationFiles = GetActivationFileNames(runAsService);
			for (int i = 0; i < activationFiles.Length; i++)
			{
				try
				{
					if (activationFiles[i] != null)
					{
						string tmpDir = Path.GetDirectoryName(activationFiles[i]);
						if (!Directory.Exists(tmpDir))
							Directory.CreateDirectory(tmpDir);
						File.WriteAllBytes(activationFiles[i], actData);
					}
				}
				catch (Exception ex)
				{
					copyResult += ex.Message;
					copyResult += "\r\n";
				}
			}

			if (copyToRegistry)
			{
				//  Корневой раздел в реестре: LocalMachine для сервиса, CurrentUser - иначе.
				RegistryKey activationStore = runAsService ? Registry.LocalMachine : Registry.CurrentUser;

				try
				{
					// Opening SOFTWARE writable under LocalMachine normally needs administrator
					// rights; a refusal is added to the result, not thrown.
					RegistryKey swKey = activationStore.OpenSubKey("SOFTWARE", /*writable*/ true);
					string[] swSubKeys = swKey.GetSubKeyNames();
					string keyName1 = Program.S_MySoftwareGuidStr;
					int ndx = Array.IndexOf(swSubKeys, keyName1);
					// The subkey is created when absent, then reopened writable for SetValue.
					if (ndx < 0)
						swKey.CreateSubKey(keyName1);

					RegistryKey vkSwKey = swKey.OpenSubKey(Program.S_MySoftwareGuidStr, /*writable*/ true);
					vkSwKey.SetValue("ActivationDataVK2", actData, RegistryValueKind.Binary);
					vkSwKey.Close();

					swKey.Close();
				}
				catch (Exception ex)
				{
					copyResult += ex.Message;
					copyResult += "\r\n";
				}
			}

			return copyResult;
		}
		#endregion
	}
}
