/*
 * Plays a scene's ambient effect under a given parent, picking one name at random from a
 * '#'-separated list. SetData does nothing when the pick matches the effect already running.
 * Otherwise it stops the running coroutine, destroys the effects it created and starts the
 * coroutine for that name; each coroutine waits one second, then spawns from m_Path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;

public class SceneEffect : MonoBehaviour
{
    Transform m_ParentTransform;
    /// <summary>
    /// Every effect this component has created, kept so that a change of scene effect can destroy
    /// them.
    /// </summary>
    List<GameObject> m_EffectObjectList = new List<GameObject>();

    string m_Path;
    string m_SceneEffectName;

    public void SetData(string stSceneEffect, Transform parentTransform)
    {
        // A null or empty list leaves the current effects running.
        if (string.IsNullOrEmpty(stSceneEffect) == true) return;

        string[] stScenes = stSceneEffect.Split('#');
        string stScene = stScenes[Utility.GetRandomInt(0, stScenes.Length - 1)];

        if (m_SceneEffectName == stScene) return;
        
        m_SceneEffectName = stScene;

        m_Path = "Data/par/Sys_effect/Scene/" + m_SceneEffectName;
        m_ParentTransform = parentTransform;

        StopAllCoroutines();
        foreach (var obj in m_EffectObjectList)
        {
            DestroyImmediate(obj);
        }
        m_EffectObjectList.Clear();

        // Names outside 01 to 09 end here, with the old effects cleared and nothing new started.
        switch (m_SceneEffectName)
        {
            case "01": //全景
            case "02":
            case "03":
            case "04":
                StartCoroutine(ShowPanoramicSceneEffect());
                break;
            case "05": //渐变
            case "06":
            case "07":
            case "08":
                StartCoroutine(ShowGradationalSceneEffect());
                break;
            case "09": //大熊
                StartCoroutine(ShowRandomSceneEffect());
                break;
            default:
                break;
        }
    }
    

    IEnumerator ShowPanoramicSceneEffect() //01
    {
        yield return new WaitForSeconds(1);
        m_EffectObjectList.Add(GData.CreateEffectObject(m_Path, m_ParentTransform, destroyTime: 0, localPosition: new Vector3(0, 0, -160)));
    }

    IEnumerator ShowGradationalSceneEffect() //05
    {
        yield return new WaitForSeconds(1);
        for (int _nNumber = 0; _nNumber < 4; ++_nNumber)
        {
            // Four copies stacked down the screen at y 270, 90, -90 and -270, with z -100, -117,
            // -134 and -151.
            m_EffectObjectList.Add(GData.CreateEffectObject(m_Path, m_ParentTransform, destroyTime: 0, localPosition: new Vector3(0, 270 - 180 * _nNumber, -100 - 17*_nNumber)));
        }
    }

    /// <summary>
    /// Runs until StopAllCoroutines in the next SetData, or until the component's object is
    /// disabled or destroyed, and spawns a burst every 0.8 to 3.5 seconds.
    /// </summary>
    IEnumerator ShowRandomSceneEffect() //09
    {
        yield return new WaitForSeconds(1);
        while (true)
        {
            float fNextCreateTime = Utility.GetRandomFloat(0.8f, 3.5f);
            float fRandomPositionX = Utility.GetRandomFloat(-500.0f, 500.0f);
            float fRandomPositionY = Utility.GetRandomFloat(-250f, 150);
            int nRandomCreateCount = Utility.GetRandomInt(2, 6); //随机创建特效的个数为 2 3 4 5 6个

            for (int _nCreateCount = 1; _nCreateCount <= nRandomCreateCount; ++_nCreateCount)
            {
                float fRandomDeltaPositionX = Utility.GetRandomFloat(-80.0f, 80.0f); //每个特效之间的坐标稍微有点不同
                float fRandomDeltaPositionY = Utility.GetRandomFloat(-80.0f, 80.0f);
                // Each burst clusters its effects within 80 units of one random point, and each
                // effect is created with destroyTime 3.
                m_EffectObjectList.Add(GData.CreateEffectObject(m_Path, m_ParentTransform, destroyTime: 3, localPosition: new Vector3(fRandomPositionX + fRandomDeltaPositionX, fRandomPositionY + fRandomDeltaPositionY, -90)));
            }
            yield return new WaitForSeconds(fNextCreateTime);
        }
    }
}
