// Stand-in for the iWebOffice server library's message object (DBstep.iMsgServer2000), with the members
// the office-document endpoint calls. A message is a 64-byte ASCII header "DBSTEP V3.0" followed by the
// byte lengths of its three parts (16 digits each, the first padded), then the parts: the named values as
// UTF-8 "NAME=VALUE" lines, the error text (UTF-8) and the file body.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DBstep
{
    public class iMsgServer2000
    {
        const string Magic = "DBSTEP V3.0";
        const int HeaderSize = 64;

        readonly List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
        string error = "";
        byte[] file = new byte[0];

        // Reads a message sent by the client.
        public void MsgVariant(byte[] message)
        {
            values.Clear();
            error = "";
            file = new byte[0];
            if (message == null || message.Length < HeaderSize || Encoding.ASCII.GetString(message, 0, Magic.Length) != Magic)
                return;
            string header = Encoding.ASCII.GetString(message, 0, HeaderSize);
            int textLength = int.Parse(header.Substring(16, 16)), errorLength = int.Parse(header.Substring(32, 16)), fileLength = int.Parse(header.Substring(48, 16));
            if (HeaderSize + textLength + errorLength + fileLength > message.Length)
                return;
            foreach (string line in Encoding.UTF8.GetString(message, HeaderSize, textLength).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                int i = line.IndexOf('=');
                if (i > 0)
                    SetMsgByName(line.Substring(0, i), line.Substring(i + 1));
            }
            error = Encoding.UTF8.GetString(message, HeaderSize + textLength, errorLength);
            file = new byte[fileLength];
            Buffer.BlockCopy(message, HeaderSize + textLength + errorLength, file, 0, fileLength);
        }

        // The message to send back.
        public byte[] MsgVariant()
        {
            var text = new StringBuilder();
            foreach (var v in values)
                text.Append(v.Key).Append('=').Append(v.Value).Append("\r\n");
            byte[] t = Encoding.UTF8.GetBytes(text.ToString()), e = Encoding.UTF8.GetBytes(error);
            string header = Magic.PadRight(16) + t.Length.ToString().PadLeft(16, '0') + e.Length.ToString().PadLeft(16, '0') + file.Length.ToString().PadLeft(16, '0');
            var message = new MemoryStream();
            message.Write(Encoding.ASCII.GetBytes(header), 0, HeaderSize);
            message.Write(t, 0, t.Length);
            message.Write(e, 0, e.Length);
            message.Write(file, 0, file.Length);
            return message.ToArray();
        }

        public string GetMsgByName(string name)
        {
            foreach (var v in values)
                if (string.Equals(v.Key, name, StringComparison.OrdinalIgnoreCase))
                    return v.Value;
            return "";
        }

        public void SetMsgByName(string name, string value)
        {
            values.RemoveAll(v => string.Equals(v.Key, name, StringComparison.OrdinalIgnoreCase));
            values.Add(new KeyValuePair<string, string>(name, (value ?? "").Replace("\r", " ").Replace("\n", " ")));
        }

        public void MsgError(string message) { error = message ?? ""; }

        public void MsgErrorClear() { error = ""; }

        public void MsgTextClear() { values.Clear(); }

        public void MsgFileClear() { file = new byte[0]; }

        // Loads the file at path as the message's body.
        public bool MsgFileLoad(string path)
        {
            if (!File.Exists(path))
                return false;
            file = File.ReadAllBytes(path);
            return true;
        }

        // Writes the message's body to path: block 0 starts the file, later blocks are appended.
        public bool SaveFromStream(string path, int index)
        {
            try
            {
                using (var output = new FileStream(path, index <= 0 ? FileMode.Create : FileMode.Append))
                    output.Write(file, 0, file.Length);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
