/*
 * Controls the scene's look. Every fifth point it moves to the next of ten texture and light sets
 * and applies the texture to the scene meshes and the current object. It can also save a PNG
 * screenshot to persistent storage. The static m_inst is set in Awake so GameManager can reach it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;

public class Scene : MonoBehaviour {
    public MeshRenderer[] m_sceneMeshs;
    public Texture[] m_textures;
    private int mcurentColorIndex = 0;
    public GameObject[] m_lights;
    public static Scene m_inst;

    private string mPicturePath;
    private void Awake()
    {
        m_inst = this;
    }
    // Use this for initialization
    void Start () {
        
        mPicturePath = Application.persistentDataPath + "/temponutgame.png";
    }

    public Texture GetMaterialTexture()
    {
        return m_textures[mcurentColorIndex];
    }

    public int GetSceneId()
    {
        return mcurentColorIndex;
    }

    public void SetMaterial()
    {
        // AddScore increments before calling this, so it fires at scores 5, 10, 15 and so on; the
        // tenth change, at score 50, wraps back to index 0.
        if (GameManager.manager.Score % 5 == 0)
        {
            // The index cycles from 0 to 9, so m_textures needs at least 10 entries.
            mcurentColorIndex = (mcurentColorIndex + 1) % 10;
            ChangeLight(mcurentColorIndex);
            for (int i = 0; i < m_sceneMeshs.Length; i++)
            {
                for (int j = 0; j < m_sceneMeshs[i].materials.Length; j++)
                {
                    m_sceneMeshs[i].materials[j].mainTexture = m_textures[mcurentColorIndex];
                }

            }
            CreatGameObject.creator.SetCurrentObjectTexture(m_textures[mcurentColorIndex]);
        }
    }

    public void Shot()
    {
        StartCoroutine(StartShot());
    }

    public void ChangeLight(int index)
    {
        for (int i = 0; i < m_lights.Length; i++)
        {
            // Only the light at index is active; an index past the end of m_lights turns all of
            // them off.
            if (i == index)
            {
                m_lights[i].SetActive(true);
            }
            else
            {
                m_lights[i].SetActive(false);
            }
        }
    }
    IEnumerator StartShot()
    {
        int width = Screen.width;
        int height = Screen.height;
        // ReadPixels must run after rendering has finished, hence the wait for the end of the
        // frame.
        yield return new WaitForEndOfFrame();
        // RGB24 drops alpha, and the texture is destroyed as soon as it has been encoded.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);

        tex.Apply();
        byte[] bytes = tex.EncodeToPNG();

        Destroy(tex);

        Stream flstr = new FileStream(mPicturePath, FileMode.Create);

        // BinaryWriter.Write(byte[]) writes raw bytes, so the Unicode encoding has no effect and
        // the file is a plain PNG; FileMode.Create overwrites the previous shot.
        BinaryWriter sw = new BinaryWriter(flstr, Encoding.Unicode);

        sw.Write(bytes);

        sw.Close();

        flstr.Close();

    }

    public string GetPicturePath()
    {
        // Returns an empty string until a shot has been written.
        if (File.Exists(mPicturePath))
        {
            return mPicturePath;
        }
        return string.Empty;
    }
}
