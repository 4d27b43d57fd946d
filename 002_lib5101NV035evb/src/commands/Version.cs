/*
 * Asks for the firmware version and reads a three-byte reply. Only the third byte is kept and
 * returned as a decimal string, so a reply ending in 0x0A gives "10"; a failed send gives "0".
 */
using System;

#region объявление классов Command для различных типов взаимодействия с АЦП
namespace lib5101NV035_evb.commands
{
    public class Version : Command
    {
        public Version(ICommunication io) : base(io)
        {
            var payload = new byte[1];
            payload[0] = (byte)Codes.Version;
            setPayload(payload);
        }

        public override dynamic execute()
        {
            bool res = send();
            byte data = 0x0;
            if (res)
            {
                data = receive(3)[2];
            }
            return String.Format("{0}", data);
        }
    }
}
#endregion
