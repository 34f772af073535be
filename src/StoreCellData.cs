/*
 * Carries a store cell's position and store type; Index is the IReuseCellData accessor, read and
 * written straight through m_Index.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DefineStruct;
using DefineEnum;
using HDTextLanguage;

public class StoreCellData : IReuseCellData
{
    public int m_Index;
    public StoreType eType;

    public int Index
    {
        get
        {
            return m_Index;
        }

        set
        {
            m_Index = value;
        }
    }
}
