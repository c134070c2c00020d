/*
 * Holds a parsed TexturePacker atlas: one Frame per entry of the frames list plus the meta block,
 * with frames looked up by file name.
 */
using System;
using UnityEngine;
public class TexturePackerObject
{
    public Frame[] frames;
    public Meta meta;

    public void SetUp(JSONObject json)
    {
        JSONObject field = json.GetField("frames");
        // Each Frame reads its own entry, given the whole list and its index.
        this.frames = new Frame[field.list.Count];
        for (int i = 0; i < field.list.Count; i++)
        {
            this.frames[i] = new Frame(field, i);
        }
        field = null;
        field = json.GetField("meta");
        this.meta = new Meta(field);
    }

    public void SetUp(string frameAsset)
    {
        TextAsset textAsset = Game.contents.Load(frameAsset, typeof(TextAsset)) as TextAsset;
        string text = new string(textAsset.text.ToCharArray());
        text = text.Replace("\t", string.Empty);
        text = text.Replace("\n", string.Empty);
        text = text.Replace("\\", string.Empty);
        text = text.Replace(" ", string.Empty);
        // The JSON object goes back to its pool once SetUp has read it, and the text asset is then
        // unloaded.
        JSONObject json = JSONObjectPool.Get(text);
        this.SetUp(json);
        JSONObjectPool.Release(json);
        Game.contents.UnloadAsset(textAsset);
    }

    private void Dispose()
    {
        int num = this.frames.Length;
        for (int i = 0; i < num; i++)
        {
            this.frames[i].Dispose();
        }
        this.frames = null;
        this.meta.Dispose();
    }

    public void TP_Dipose()
    {
        this.Dispose();
    }

    /// <summary>
    /// A linear search with the case-sensitive string.Compare that returns the first frame whose
    /// filename matches, or null when none does.
    /// </summary>
    public Frame getFrame(string _key)
    {
        Frame result = null;
        for (int i = 0; i < frames.Length; i++)
        {
            if (string.Compare(frames[i].filename, _key) == 0)
            {
                result = frames[i];
                break;
            }
        }
        return result;
    }
}
