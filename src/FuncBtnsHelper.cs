/*
 * Hides the skill and experience function buttons when those features are closed, then moves the
 * remaining buttons into the higher-indexed slots recorded in Awake. While the skill panel is
 * active, it also shows a prompt whenever skill points equal the camp's maximum. Awake must run
 * before Start so the original slot positions exist when buttons are moved.
 */
using UnityEngine;
using Assets.GameLogic;
using Assets.Core;

public class FuncBtnsHelper : MonoBehaviour
{
    [HideInInspector]
    UIButton[] _funcBtns;
    Vector3[] _funcPos;

    public GameObject _spPrompt; // 技能点数量已满的提示
    public GameObject _skillFunc;

    void Awake()
    {
        // Button order follows the child hierarchy, and indices 0, 1 and 2 are treated as fixed
        // slots, so reordering children changes which button moves where.
        _funcBtns = transform.GetComponentsInChildren<UIButton>();
        int num = _funcBtns.Length;
        _funcPos = new Vector3[num];

        for (int i = 0; i < num; i++)
        {
            _funcPos[i] = _funcBtns[i].transform.localPosition;
        }
    }

    void Update()
    {
        bool active = _skillFunc.activeInHierarchy;
        if (!active)
            return;

        // The maximum is read every frame, so a change to it is picked up; the prompt shows only
        // on exact equality, not above it.
        int max_sp = GameLayer.CampSystem.GetBuildingParam(1, 0);
        bool _isSkillPointMax = GameLayer.RoleSystem.skillPoint == max_sp;

        _spPrompt.SetActive(_isSkillPointMax);
    }

    void Start()
    {
        int num = 0;
        bool _skillbool = false;

        // 技能
        if (!GameLayer.RoleSystem.skillUpOpen)
        {
            _funcBtns[1].gameObject.SetActive(false);
            num++;
            _skillbool = true;
        }
        // 经验
        if (!GameLayer.RoleSystem.expUseOpen)
        {
            _funcBtns[2].gameObject.SetActive(false);
            num++;
        }

        if (num == 0)
            return;

        // Worked cases: both hidden puts button 0 in slot 2; only skill hidden leaves the
        // experience button in slot 2 and moves button 0 to slot 1.
        if (num == 2)
        {
            _funcBtns[0].transform.localPosition = _funcPos[2];
        }
        else if (num == 1)
        {            
            // One hidden: when experience is the hidden one, the skill button (index 1)
            // shifts into slot 2, and button 0 always takes slot 1.
            if (!_skillbool)
                _funcBtns[1].transform.localPosition = _funcPos[2];
            _funcBtns[0].transform.localPosition = _funcPos[1];
        }
    }
}
