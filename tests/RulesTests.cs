/*
 * Unit tests of three helpers: encrypting files with a key, the byte layout of a Bluetooth socket
 * address, and RegistryWin writing a string that Microsoft.Win32.Registry reads back.
 */
using System;
using System.IO;
using PelroRa;
using Xunit;

public class RulesTests
{
	[Fact]
	public void EncryptionRoundTripsAndRefusesAWrongKeyOrADamagedFile()
	{
		string dir = TestEnv.NewFolder();
		byte[] data = new byte[1000];
		// A fixed seed gives the same 1000 bytes on each run.
		new Random(1).NextBytes(data);
		File.WriteAllBytes(Path.Combine(dir, "a.bin"), data);
		var enc = new Crypto.Encryption { EncryptionKey = "secretwellano" };
		Assert.True(enc.EncryptFile(Path.Combine(dir, "a.bin"), Path.Combine(dir, "a.bin.encr")));
		Assert.NotEqual(data, File.ReadAllBytes(Path.Combine(dir, "a.bin.encr")));
		Assert.True(enc.DecryptFile(Path.Combine(dir, "a.bin.encr"), Path.Combine(dir, "b.bin")));
		Assert.Equal(data, File.ReadAllBytes(Path.Combine(dir, "b.bin")));

		var wrong = new Crypto.Encryption { EncryptionKey = "otherwellano" };
		// A wrong key makes decryption fail with a message in LastError and no output file.
		Assert.False(wrong.DecryptFile(Path.Combine(dir, "a.bin.encr"), Path.Combine(dir, "c.bin")));
		Assert.NotEqual("", wrong.LastError);
		Assert.False(File.Exists(Path.Combine(dir, "c.bin")));

		byte[] damaged = File.ReadAllBytes(Path.Combine(dir, "a.bin.encr"));
		// A single bit flipped at offset 40 of the encrypted file must also make decryption report
		// failure.
		damaged[40] ^= 1;
		File.WriteAllBytes(Path.Combine(dir, "d.encr"), damaged);
		Assert.False(enc.DecryptFile(Path.Combine(dir, "d.encr"), Path.Combine(dir, "d.bin")));
		Assert.NotEqual("", enc.LastError);
	}

	[Fact]
	public void BluetoothEndPointSerializesAsSockaddrBth()
	{
		byte[] address = { 1, 2, 3, 4, 5, 6 };
		Guid service = new Guid("00001105-0000-1000-8000-00805f9b34fb");
		var sa = new BluetoothEndPoint(address, service).Serialize();
		// 40 bytes: family 32 first, the six address bytes from offset 8, the GUID in ToByteArray
		// order from 16, and zeros in the last eight.
		Assert.Equal(40, sa.Size);
		Assert.Equal(32, (int)sa.Family);
		for (int i = 0; i < 6; i++) Assert.Equal(address[i], sa[8 + i]);
		byte[] guid = service.ToByteArray();
		for (int i = 0; i < 16; i++) Assert.Equal(guid[i], sa[16 + i]);
		for (int i = 32; i < 40; i++) Assert.Equal(0, sa[i]);
	}

	[Fact]
	public void RegistryWinWritesAStringIntoAnExistingKeyOnly()
	{
		// The key is made as a folder under TestEnv.Registry; SetValue writes only into a key that
		// exists, as Software\Missing shows.
		Directory.CreateDirectory(Path.Combine(TestEnv.Registry, "LocalMachine", "software", "wellano"));
		Assert.True(RegistryWin.SetValue(RegistryWin.RegistryHKEY.HKEY_LOCAL_MASHINE, @"Software\WellaNo", "Keys", "AB"));
		using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\WellaNo"))
			Assert.Equal("AB", key.GetValue("Keys"));
		Assert.False(RegistryWin.SetValue(RegistryWin.RegistryHKEY.HKEY_LOCAL_MASHINE, @"Software\Missing", "Keys", "AB"));
		Assert.Null(Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Missing"));
	}
}
