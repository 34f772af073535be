/*
 * Runs a mine that ShootMissile activates at a target's height. It slides right at 1.2 units per
 * scaled second and hits the first monster whose rect overlaps its own, playing an effect and
 * calling AttackToMonster before hiding itself.
 */
using UnityEngine;
using DefineEnum;

public class MineObject : MonoBehaviour
{
    public Transform m_transform;
    public Vector4 MineRect;
    bool bGo;
    bool isTrigger;
    public HeroAttackMethodType attackMethodType;
    public UISprite mineSprite;

    /// <summary>
    /// Half-extent of the collision box, so MineRect is a 0.02-unit square in (minX, minY, maxX,
    /// maxY) form.
    /// </summary>
    float size = 0.01f;
    // Use this for initialization
    void Start()
    {

    }

    public void ShootMissile(Vector3 ArrivalPos)
    {
        gameObject.SetActive(true);
        Vector3 pos = m_transform.localPosition;
        // Only y moves to the target; x starts from wherever the mine currently sits.
        pos.y = ArrivalPos.y;
        m_transform.localPosition = pos;
        isTrigger = false;
        bGo = true;
    }

    void LateUpdate()
    {
        if (bGo)
        {
            Vector3 pos = m_transform.localPosition;
            pos.x += 1.2f * Time.deltaTime * DataManager.instance.GameSpeed;
            m_transform.localPosition = pos;

            // Past x = 3 the mine hides, though the collision pass below still runs once in this
            // frame.
            if (m_transform.localPosition.x > 3f)
            {
                bGo = false;
                gameObject.SetActive(false);
            }

            // isTrigger and the break limit each flight to one hit; null entries in MonsterManager
            // are skipped.
            if (!isTrigger)
            {
                MineRect = new Vector4(m_transform.localPosition.x - size, m_transform.localPosition.y - size, m_transform.localPosition.x + size, m_transform.localPosition.y + size);
                for (int i = 0; i < DataManager.instance.MonsterManager.Count; i++)
                {
                    if (DataManager.instance.MonsterManager[i] != null)
                    {
                        if (Util.instance.getRectCollisionCheckForUnity(MineRect, DataManager.instance.MonsterManager[i].MonsterRect))
                        {
                            isTrigger = true;
                            EffectManager.instance.PlayEffect(EffectType.MineEffect, DataManager.instance.MonsterManager[i].Monstertransform, DataManager.instance.MonsterManager[i].Monstertransform);
                            DataManager.instance.AttackToMonster(attackMethodType, DataManager.instance.MonsterManager[i], 0);
                            gameObject.SetActive(false);
                            bGo = false;
                            break;
                        }
                    }
                }
            }
        }
    }
}
