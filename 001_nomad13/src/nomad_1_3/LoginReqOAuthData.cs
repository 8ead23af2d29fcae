namespace nomad_1_3 {
using System.Net;
using System.IO;
using HSPXDR;
using Serializer = HSPXDR.Translator.Serializer;

/// <summary>
/// OAuth data of the OAuth login and mapping requests. No field of it is set yet, so its body is empty.
/// </summary>
public sealed class LoginReqOAuthData : IMessage
{
	public const int nMsgID = 232063706;

	private bool bSubMessageFlag;

	public LoginReqOAuthData() {
		bSubMessageFlag = false;
	}

	public override int GetID() {
		return nMsgID;
	}

	public override string GetName() {
		return "LoginReqOAuthData";
	}

	public override int GetLength() {
		int len = 0;

		if (!bSubMessageFlag) {
			len += Serializer.GetIntLength(nMsgID);
		}

		return len;
	}

	public override void Save(BinaryWriter stream) {
		if (!bSubMessageFlag) {
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
	}

	public override void Load(BinaryReader stream) {
		if (!bSubMessageFlag) {
			int msgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (msgID != nMsgID) {
				throw new XDRException("LoginReqOAuthData.Load() - Invalid message identifier");
			}
		}
	}

  /* This is used internally by the framework. Do not call it. */
  public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
  /* This is used internally by the framework. Do not call it. */
  public override bool GetSubMessageFlag() {
        return bSubMessageFlag;
	}
}

}
