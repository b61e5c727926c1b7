/*
 * Keeps one SaveData as JSON in a fixed file under Application.persistentDataPath. Save overwrites
 * the file, and Load reads and parses it; Load throws if the file is absent. JsonUtility writes
 * the public fields of the serializable SaveData and SkillItem. UnLock prepends a new SkillItem
 * with strengthenLevel 0, keeps cash, and saves again.
 */
using UnityEngine;
using System.IO;

public class SaveManager
{
    public void Save(SaveData saveData)
    {
        string path = Application.persistentDataPath + "/.savedata.json";

        string jsonStr = JsonUtility.ToJson(saveData);

        StreamWriter streamWriter = new StreamWriter(path);
        streamWriter.Write(jsonStr);
        streamWriter.Flush();
        streamWriter.Close();
    }

    public SaveData Load()
    {
        StreamReader streamReader = new StreamReader(Application.persistentDataPath + "/.savedata.json");
        string data = streamReader.ReadToEnd();
        streamReader.Close();

        return JsonUtility.FromJson<SaveData>(data);
    }

    public void UnLock(SkillFactory.SkillKind name,int enable)
    {
        // Each Load call rereads and parses the file. For example, 8 stored items become 9, with
        // the new item at index 0 and the old ones shifted up by one.
        SkillItem[] skillItems = new SkillItem[1+Load().skillData.Length];
        SkillItem[] nowSkillItems = Load().skillData;
        skillItems[0] = new SkillItem(name, enable,0);
        for(int i=1;i <= nowSkillItems.Length;i++)
        {
            skillItems[i] = nowSkillItems[i-1];
        }
        Save(new SaveData(Load().cash,skillItems));
    }
}


[System.Serializable]
public class SaveData
{
    public float cash;
    public SkillItem[] skillData;

    public SaveData(float cash, SkillItem[] skillData)
    {
        this.cash = cash;
        this.skillData = skillData;
    }
}

[System.Serializable]
public class SkillItem
{
    public SkillFactory.SkillKind skillName;
    public int enabled;
    public int strengthenLevel;

    public SkillItem(SkillFactory.SkillKind name,int enable,int strengthenLevel=0)
    {
        this.skillName = name;
        this.enabled = enable;
        this.strengthenLevel = strengthenLevel;
    }
}
