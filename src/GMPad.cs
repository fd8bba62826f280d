/*
 * Sends GM console commands typed into an input field to the server, and appends each echoed
 * command and its result to a label used as a scroll buffer. SubmitGM parses the text, handles a
 * few commands locally, packs the rest into a CMD_GMCS request and disables the input until
 * GMReturn runs. The pointId and camp fields are set on each submission and read back in GMReturn
 * to decide follow-up work after success.
 */
using UnityEngine;
using System;
using System.Text;
using CProto;

public class GMPad : MonoBehaviour {
    public UIInput input;
    public UILabel buffer;

    int pointId;
    bool camp;

    void CopyInputToBuffer() {
        PushLineToBuffer(input.value);
    }

    void PushLineToBuffer(string str) {
        buffer.text += "\n" + str;
    }

    public void ShowBuffer() {
        buffer.gameObject.SetActive(true);
    }

    public void HideBuffer() {
        buffer.gameObject.SetActive(false);
    }

    public void SubmitGM() {
        // Splitting on single spaces keeps empty tokens, so "point  5" yields three elements:
        // param1 falls back to 0 from the empty middle token and param2 becomes 5.
        string[] elements = input.value.Split(' ');
        if (elements.Length == 0) {
            return;
        }

        // Anything longer skips to "Input Error!"; missing or non-numeric parameters become 0, so
        // "tb abc" sends param1 0.
        if (elements.Length <= 3) {  // max count is 3
            string type = elements[0];
            int param1 = 0;
            int param2 = 0;

            if (elements.Length < 2 || !int.TryParse(elements[1], out param1)) {
                param1 = 0;
            }

            if (elements.Length < 3 || !int.TryParse(elements[2], out param2)) {
                param2 = 0;
            }

            if (type == "c") {
                buffer.text = string.Empty;
                return;
            }

            // camp is set before the "cl" check, so "cl" clears it while "c" leaves it untouched.
            if (type == "camp") {
                camp = true;
            } else {
                camp = false;
            }

            if (type == "cl") {
                return;
            }

            //测试战斗
            if (type == "tb")
            {
                int battleConfigId = param1;
                GameLayer.BattleSystem.StartTestBattle(battleConfigId);
            }

            CMD_GMCS cmd = new CMD_GMCS();
            cmd.Cmd = command.CMD_GM;
            cmd.m_dwUserID = (uint)GameLayer.RoleSystem.baseID;
            if (type == "point") {
                pointId = param1;
            } else {
                pointId = 0;
            }
            cmd.m_szCmd = Encoding.UTF8.GetBytes(type);
            cmd.m_szCmd_arraylen = (short)cmd.m_szCmd.Length;
            cmd.m_dwPara1 = param1;
            cmd.m_dwPara2 = param2;

            CopyInputToBuffer();
            GameLayer.NetCmdSystem.ExcuteCmd(cmd, GMReturn, null, 1f);
            input.enabled = false;
            return;
        }

        PushLineToBuffer("Input Error!");
    }

    void GMReturn(PackSC pack) {
        input.enabled = true;

        CMD_GMSC ret = pack.scCMD_GM;
        // Codes other than 0, 1 and 2 print nothing.
        switch (ret.m_dwRet) {
            case 0:
                PushLineToBuffer("Done!");
                if (pointId > 0) {
                    GameLayer.MapSystem.RequestSyncMapInfo();
                }

                if(camp) {
                    AccountManager.GameReLogin();
                }
                break;
            case 1:
                PushLineToBuffer("Undefined command");
                break;
            case 2:
                PushLineToBuffer("Invalid command, please check parameters");
                break;
        }
    }
}
