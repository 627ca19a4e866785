// Stand-in for ObroLor.Integration (the Zenvia SMS gateway client), which no registry serves. The
// gateway is a server that can't be had here: each message it is given is appended to the outbox
// file sms-outbox.txt beside the program.
using System;
using System.IO;

namespace ObroLor.Integration
{
    public interface IUnitOfWorkAPI
    {
        ZenviaAPI ZenviaAPI { get; }
    }

    public class ZenviaAPI
    {
        public void SendSMS(string id, string titulo, string mensagem, string celular)
        {
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sms-outbox.txt"),
                id + "\t" + titulo + "\t" + celular + "\t" + mensagem + Environment.NewLine);
        }
    }
}
