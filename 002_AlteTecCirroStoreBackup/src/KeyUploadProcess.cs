/*
 * Registers the local public key with the account web service for the configured user.
 * DoPreparations requires both key files to exist. DoProcess reads the .pub file, calls
 * SetPublicKey over SOAP, and treats any reply not starting with "ok" as a failure.
 */
using AlteTec.CirroStore.Backup.AccountServiceReference;
using AlteTec.CirroStore.Common;
using AlteTec.CirroStore.Data;
using System;
using System.IO;
using System.ServiceModel;

namespace AlteTec.CirroStore.Backup
{
	public class KeyUploadProcess : CirroStoreProcess
	{
		public override string ProcessName { get { return "Key Upload"; } }

		public KeyUploadProcess(GlobalConfig global) : base(null, global) { }

		protected override void DoPreparations()
		{
			if (!File.Exists(@"config\.ssh\sshkey"))
				throw new Exception("Private key not found");

			if (!File.Exists(@"config\.ssh\sshkey.pub"))
				throw new Exception("Public key not found");
		}

		protected override void DoProcess()
		{
			var publicKey = Util.ReadEntireFile(@"config\.ssh\sshkey.pub");

			// Transport mode means HTTPS, with no message-level security.
			var binding = new BasicHttpBinding(BasicHttpSecurityMode.Transport);
			var endpoint = new EndpointAddress("https://services.provider.example/AccountService");
			var client = new AccountServiceReference.AccountServiceSoapClient(binding, endpoint);

			var response = client.SetPublicKey(Global.UserName, publicKey);
			// The client is closed before the reply is checked, so a rejected key still closes the
			// connection.
			client.Close();

			// The test is a case-sensitive prefix check, so "ok" or "ok: stored" passes but "OK"
			// throws.
			if (response.StartsWith("ok"))
				logger.Info("Key sent to AlteTec with response: {0}.", response);
			else
				throw new Exception(string.Format("Unexpected response from AlteTec: {0}.", response));
		}

		protected override void DoCleanup()
		{
		}
	}

}
