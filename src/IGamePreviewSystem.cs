/*
 * Defines the disposable preview contract: prompts available at a given level, finishing a prompt,
 * and triggering prompts for a scene with an optional finish callback.
 */
using Assets.GameLogic.Data;
using CProto;
using System;
using System.Collections.Generic;

public interface IGamePreviewSystem : IDisposable
{
	List<FuncPreviewData> GetCurAvailablePrompt(int curLevel);

	void InitSystem(RoleSyncData data);

	void OnFinishPrompt(int promptId, OnCmdComplete handler = null);

	void TriggerPromptScene(PreviewTriggerScene triggerScene, Action finishTrigger = null);
}
