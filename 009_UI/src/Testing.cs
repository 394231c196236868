/*
 * Editor debug component whose methods run from the component's context menu, using the Inspector
 * fields itemId, value1 and value2 as inputs. Its commands set or log game data and item counts,
 * add items, dispatch a pick-up-pet event, call the SDK discount, write default config files, and
 * write or read a test file whose optional int header marks content decoded with MD5Code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;

public class Testing : MonoBehaviour
{
    public ItemID itemId;
    public int value1;
    public int value2;
    /// <summary>
    /// Shared by Write, Read and Read3, so what Write stores can be read back by the others.
    /// </summary>
    private string filePath = "d:/test.txt";
    public string data = "";

    [ContextMenu("设置GameData数据-value1-value2")]
    public void SetGameData()
    {
        // value1 is cast to G_DataType as the key and value2 is the value written.
        GameDataManager.setVal((G_DataType) value1, value2);
    }

    [ContextMenu("Discount")]
    public void Discount()
    {
        // Logs today's charge count before and after the discount call so the two can be compared.
        HowinLog.Error("daycharge===" + PaymentManager.instance.getChargePriceCountForToday());
        JsonData jd = new JsonData();
        // Builds a JSON object with chargeId and data fields and passes its text to the SDK's
        // discount method.
        jd["chargeId"] = 17;
        jd["data"] = "1_2_10000,1_1_500";
        AldeniaManager.instance.aldeniaSDK.discount(jd.ToJson());
        HowinLog.Error("daycharge===" + PaymentManager.instance.getChargePriceCountForToday());
    }

    [ContextMenu("显示GameData数据")]
    public void GetGameData()
    {
        HowinLog.Log("value is : " + GameDataManager.getVali((G_DataType) value1, false));
    }

    [ContextMenu("显示Item数量")]
    public void ShowItemData()
    {
        Item item = ItemManager.instance.GetItem(itemId);
        HowinLog.Log(itemId + "__" + item.Count + "__" + item.Level);
    }

    [ContextMenu("添加Item")]
    public void AddItem()
    {
        ItemManager.instance.AddItem(itemId, value2);
    }


    [ContextMenu("拾取宠物(itemid)")]
    public void TestPickUpPet()
    {
        // value2 is passed as the pet item id of the dispatched event.
        PickUpPetEvent petEvent = new PickUpPetEvent(value2);
        GameEventDispatcher.dispatcherEvent("PickUpPetEvent", petEvent);
    }


    [ContextMenu("创建临时配置文件")]
    public void CreateDefaultAcitivityRewardCfg()
    {
        OpenEggManager.CreateDefaultCfg();
    }

    [ContextMenu("生成默认价格配置文件")]
    public void CreateDefaultPayConfig()
    {
        PayConfigManager m = new PayConfigManager();
    }

    [ContextMenu("生成默认人物配置文件")]
    public void CreateDefaultRoleAttrConfig()
    {
        List<RoleAttr> list = new List<RoleAttr>();
        list.Add(new RoleAttr());
        list.Add(new RoleAttr());
        list.Add(new RoleAttr());
        // Writes three default-constructed RoleAttr entries under the name tmp_role_attrs.
        FileUtil.writeConfigToFile("tmp_role_attrs", list, false);
    }

    [ContextMenu("生成默认人物等级配置文件")]
    public void CreateDefaultRoleLevelAttrsConfig()
    {
        List<RoleLevelAttr> list = new List<RoleLevelAttr>();
        list.Add(new RoleLevelAttr());
        list.Add(new RoleLevelAttr());
        list.Add(new RoleLevelAttr());
        FileUtil.writeConfigToFile("tmp_role_level_attrs", list, false);
    }

    [ContextMenu("写")]
    public void Write()
    {
        string t = "这是一个测试文本";
        // Writes the UTF-8 bytes of the text with no header in front.
        byte[] data = Encoding.UTF8.GetBytes(t);
        FileUtil.writeToFile(data, filePath);
    }

    [ContextMenu("写2")]
    public void Write2()
    {
    }

    [ContextMenu("读")]
    public void Read()
    {
        // Returns early with a log when the file is missing, so the FileMode.Open below does not
        // hit a missing file.
        if (!File.Exists(filePath))
        {
            HowinLog.Log("empty");
            return;
        }

        FileStream fs = null;
        StreamReader reader = null;
        BinaryReader binaryReader = null;
        try
        {
            FileInfo fileInfo = new FileInfo(filePath);
            fs = new FileStream(filePath, FileMode.Open);

            binaryReader = new BinaryReader(fs);
            bool isEncryption = false;
            string fileContent = "";
            try
            {
                // Layout: an int32 header, where 5 marks an encoded file followed by two int32
                // values that are skipped and a length-prefixed string decoded with MD5Code.
                int head = binaryReader.ReadInt32();
                if (head == 5)
                {
                    isEncryption = true;
                    binaryReader.ReadInt32();
                    binaryReader.ReadInt32();
                    fileContent = binaryReader.ReadString();
                    fileContent = MD5Code.Decode(fileContent);
                }
            }
            catch (Exception e)
            {
                // If reading fails before the header is accepted, isEncryption stays false and the
                // plain-text read below still runs.
                HowinLog.Error(filePath + "_____DecryptFile Error : " + e.Message);
            }
            finally
            {
                // Closing the BinaryReader also closes fs; both are closed here so the file can be
                // opened again below.
                if (binaryReader != null)
                {
                    binaryReader.Close();
                }

                if (fs != null)
                {
                    fs.Close();
                }
            }

            if (!isEncryption)
            {
                // Reopens from the start because the header read already consumed bytes from the
                // first stream.
                fs = new FileStream(filePath, FileMode.Open);

                reader = new StreamReader(fs);

                fileContent = reader.ReadToEnd();
            }

            HowinLog.Log("result:" + fileContent);
        }
#pragma warning disable 168
        catch (Exception e)
        {
        }
        finally
        {
            // Streams closed in the inner block may be closed again here; a second Close on these
            // stream types has no effect.
            if (reader != null)
            {
                reader.Close();
            }

            if (binaryReader != null)
            {
                binaryReader.Close();
            }

            if (fs != null)
            {
                fs.Close();
            }
        }
    }

    [ContextMenu("读3")]
    public void Read3()
    {
        FileInfo fileInfo = new FileInfo(filePath);
        FileStream fs = new FileStream(filePath, FileMode.Open);
        BinaryReader binaryReader = new BinaryReader(fs);
        // Reads the same layout as Read's encoded branch, three int32 values and a length-prefixed
        // string, but logs each instead of decoding.
        HowinLog.Log("read 32:" + binaryReader.ReadInt32());
        HowinLog.Log("read 32:" + binaryReader.ReadInt32());
        HowinLog.Log("read 32:" + binaryReader.ReadInt32());
        HowinLog.Log("read string:" + binaryReader.ReadString());
        byte b = 0;
        while ((b = binaryReader.ReadByte()) >= 0)
        {
            HowinLog.Log("b == " + b);
        }

        binaryReader.Close();
        fs.Close();
    }

    [ContextMenu("读2")]
    public void Read2()
    {
        FileStream fs = File.Open("C:\\Users\\devuser\\AppData\\LocalLow\\ExampleStudio\\abcdefg\\XML\\roleAttrs.xml", FileMode.Open);
        // Copies the whole file into a MemoryStream and parses the header from that copy.
        byte[] buffer = new byte[fs.Length];
        fs.Read(buffer, 0, buffer.Length);
        MemoryStream ms = new MemoryStream();
        ms.Write(buffer, 0, buffer.Length);

        ms.Seek(0, SeekOrigin.Begin);
        BinaryReader binaryReader = new BinaryReader(ms);
        try
        {
            string fileContent = "";
            int head = binaryReader.ReadInt32();
            if (head == 5)
            {
                // Same header as Read: 5, then two skipped int32 values, then an MD5Code-encoded
                // string.
                head = binaryReader.ReadInt32();
                head = binaryReader.ReadInt32();
                fileContent = binaryReader.ReadString();
                fileContent = MD5Code.Decode(fileContent);
            }

            List<RoleAttr> tt = new List<RoleAttr>();
            // Deserializes the decoded text into a RoleAttr list, then logs the result flag, the
            // count and each entry's attr4.
            bool result = LTool.OpenSerializedInfoByContent<List<RoleAttr>>(fileContent, ref tt);
            HowinLog.Log("result : " + result + "__" + tt.Count);
            int count = tt.Count;
            for (int i = 0; i < count; i++)
            {
                RoleAttr a = tt[i];
                HowinLog.Log("name : " + a.attr4);
            }
        }
        catch (Exception e)
        {
            HowinLog.Error("_____DecryptFile Error : " + e.Message);
        }
        finally
        {
            if (binaryReader != null)
            {
                binaryReader.Close();
            }

            if (fs != null)
            {
                fs.Close();
            }
        }
    }
}
