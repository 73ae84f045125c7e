namespace de.belderio.VPC14.VPC_Premset
{
	using System;
	using System.Windows.Forms;

	public class RsaSign
	{
		private System.Security.Cryptography.RSAParameters privateKey = new System.Security.Cryptography.RSAParameters();

		private System.Security.Cryptography.RSAParameters publicKey = new System.Security.Cryptography.RSAParameters();

	    public RsaSign()
	    {
	        var rsaProvider = new System.Security.Cryptography.RSACryptoServiceProvider();
			privateKey.D = D;
			privateKey.DP = DP;
			privateKey.DQ = DQ;
			privateKey.InverseQ = InverseQ; 
			privateKey.P = P;
			privateKey.Q = Q;
			privateKey.Exponent = Exponent;
			privateKey.Modulus = Modulus;
			//
			publicKey.Exponent = Exponent;
			publicKey.Modulus = Modulus;
	    }

		// Key material placeholders; supply the real key values.
		private byte[] D = new byte[128];
		private byte[] DP = new byte[64];
		private byte[] DQ = new byte[64];
		private byte[] InverseQ = new byte[64];
		private byte[] P = new byte[64];
		private byte[] Q = new byte[64];
		private byte[] Exponent = {1, 0, 1};
		private byte[] Modulus = new byte[128];

		public void SignAndSaveBitmap(System.Drawing.Bitmap bmp, string fileName)
		{
			System.IO.FileStream fs = null;
			
			try
			{
				bmp.Save(fileName);
				fs = System.IO.File.Open(fileName,System.IO.FileMode.Open);
			
				int fileLength = System.Convert.ToInt32(fs.Length);
				System.Byte[] signItem = new System.Byte[fileLength];
				fs.Read(signItem,0,fileLength);
	
				byte[] hash = HashAndSignBytes(signItem, privateKey);
				fs.Write(hash,0,hash.Length);
			}
			catch(System.Exception e)
			{
				throw new System.Exception("Image data was not signed and saved");
			}
			finally
			{
				if (fs != null)
				{
					fs.Close();
				}
			}
		}

		public void SignZipFile(string fileName)
		{
			System.IO.FileStream fs = null;

			try
			{
				fs = System.IO.File.Open(fileName,System.IO.FileMode.Open);
			
				int fileLength = System.Convert.ToInt32(fs.Length);
				System.Byte[] signItem = new System.Byte[fileLength];
				fs.Read(signItem,0,fileLength);
	
				byte[] hash = HashAndSignBytes(signItem, privateKey);
				fs.Write(hash,0,hash.Length);
			}
			catch(System.Exception e)
			{
				throw new System.Exception("Zip data was not signed and saved");
			}
			finally
			{
				if (fs != null)
				{
					fs.Close();
				}
			}
		}

		public System.Drawing.Bitmap VerifyAndLoadBitmapSignature(string fileName)
		{
			System.IO.FileStream fs = null;
			
			try
			{
				fs = System.IO.File.Open(fileName,System.IO.FileMode.Open);
			
				int fileLength = System.Convert.ToInt32(fs.Length);
				System.Byte[] verifyItem = new System.Byte[fileLength - 128];
				fs.Read(verifyItem,0,fileLength - 128);
				System.Byte[] verifySignature = new System.Byte[128];
				fs.Read(verifySignature,0,128);
	
				if(VerifySignedHash(verifyItem, verifySignature, publicKey))
				{
					System.Console.WriteLine("The data was verified.");
					return new System.Drawing.Bitmap(fs);
				}
				else
				{
					throw new System.Exception("The image data does not match the signature.");	
				}
			}
			catch(System.Exception e)
			{
				throw e;
			}
			finally
			{
				if (fs != null)
				{
					fs.Close();
				}
			}
		}

		public string VerifyAndExtractZipSignature(string fileName, string tempName)
		{
			System.IO.FileStream fs = null;
			byte[] verifyItem = null;
			
			try
			{
				fs = System.IO.File.Open(fileName,System.IO.FileMode.Open);
			
				int fileLength = System.Convert.ToInt32(fs.Length);
				verifyItem = new System.Byte[fileLength - 128];
				fs.Read(verifyItem,0,fileLength - 128);
				System.Byte[] verifySignature = new System.Byte[128];
				fs.Read(verifySignature,0,128);
	
				if(VerifySignedHash(verifyItem, verifySignature, publicKey))
				{
					System.Console.WriteLine("The data was verified.");
				}
				else
				{
					throw new System.Exception("The zip data does not match the signature.");
				}
			}
			catch(System.Exception e)
			{
				throw e;
			}
			finally
			{
				if (fs != null)
				{
					fs.Close();
				}
			}

			System.IO.FileStream zip = null;
			try
			{
				zip = System.IO.File.Open(tempName,System.IO.FileMode.CreateNew);
				zip.Write(verifyItem,0,verifyItem.Length);
				return tempName;
			}
			catch(System.Exception e)
			{
				throw e;
			}
			finally
			{
				if(zip != null)
				{
					zip.Close();
				}
			}
		}

	    /// <summary>
	    /// Hash the data and sign the hash.
	    /// </summary>
	    public byte[] HashAndSignBytes(byte[] DataToSign, System.Security.Cryptography.RSAParameters Key)
	    {
	        try
	        {
	            // Create a new instance of RSACryptoServiceProvider using the 
                // key from RSAParameters.
	            var RSAalg = new System.Security.Cryptography.RSACryptoServiceProvider();
                
                // Create a new instance of SHA1Managed to hash the data.
                var hashData = new System.Security.Cryptography.SHA1Managed();
                // Hash the data. 
                var result = hashData.ComputeHash(DataToSign);

                RSAalg.ImportParameters(Key);

	            // Sign the hash.
                return RSAalg.SignHash(result, System.Security.Cryptography.CryptoConfig.MapNameToOID("SHA1"));
	        }
	        catch (System.Security.Cryptography.CryptographicException e)
	        {
				throw e;
	        }
	    }

	    /// <summary>
	    /// Verifying the signature.
	    /// </summary>
	    public bool VerifySignedHash(byte[] DataToVerify, byte[] SignedData, System.Security.Cryptography.RSAParameters Key)
	    {
	        try
	        {
	            // Create a new instance of RSACryptoServiceProvider using the 
                // key from RSAParameters.
	            var RSAalg = new System.Security.Cryptography.RSACryptoServiceProvider();
                
                // Create a new instance of SHA1Managed to hash the data.
                var hashData = new System.Security.Cryptography.SHA1Managed();
                // Hash the data. 
                var result = hashData.ComputeHash(DataToVerify);

                RSAalg.ImportParameters(Key);
                
                return RSAalg.VerifyHash(result, System.Security.Cryptography.CryptoConfig.MapNameToOID("SHA1") ,SignedData);
	        }
	        catch (System.Security.Cryptography.CryptographicException e)
            {
				throw e;
	        }
	    }
	}
}
