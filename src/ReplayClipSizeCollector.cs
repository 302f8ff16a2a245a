/*
 * Writes one replay clip to a fixed file in the app's persistent data folder. It writes the
 * attacker name, then the defender name, each as its byte length from UtilString.IntToBytes
 * followed by the string bytes, and then the protobuf-serialized clip, which fills the rest of the
 * file.
 */
using System.IO;
using ProtoBuf;
using UnityEngine;

public class ReplayClipSizeCollector : Sword.Singleton<ReplayClipSizeCollector>
{
    private readonly string FILE_PATH =
       Application.persistentDataPath + "/ReplayClip";
    public void Collect(string attackName, string defendName, ReplayManager.ReplayClip1 clip)
    {
        // FileMode.Create truncates any existing file, so each call keeps only the latest clip.
        using (var fs = File.Open(FILE_PATH, FileMode.Create))
        {
            byte[] attackNameBytes = UtilString.StringToBytes(attackName);
            byte[] attackNameLen = UtilString.IntToBytes(attackNameBytes.Length);

            fs.Write(attackNameLen, 0, attackNameLen.Length);
            fs.Write(attackNameBytes, 0, attackNameBytes.Length);

            byte[] defendNameBytes = UtilString.StringToBytes(defendName);
            byte[] defendNameLen = UtilString.IntToBytes(defendNameBytes.Length);

            fs.Write(defendNameLen, 0, defendNameLen.Length);
            fs.Write(defendNameBytes, 0, defendNameBytes.Length);


            byte[] datas = UtilProtobuf.Serialize(clip);

            // The clip has no length prefix; a reader takes everything after the second name.
            fs.Write(datas, 0, datas.Length);

            fs.Flush();
            fs.Close();
        }
    }
}
