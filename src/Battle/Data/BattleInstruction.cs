/*
 * Carries a battle command between its packet form and the battle logic. BattleInstruction copies
 * its six fields to and from a CProto pack, narrowing the type and team to bytes.
 * InstructionData.FromInstruction then turns those indexes into a live target actor and spell data
 * using the battle context's teams. Substitution instructions keep only their type and target
 * index.
 */
using UnityEngine;

namespace Battle.Data
{
    public class BattleInstruction : IPackable<BattleInstruction, CProto.Pack_BattleInstruction>
    {
        public BattleInstructionType type { get; set; }
        public int casterIndex { get; set; }
        public ActorController.Team targetTeam { get; set; }
        public int targetIndex { get; set; }
        public int skillIndex { get; set; }
        public int spellId { get; set; }

        /// <summary>
        /// These are explicit interface implementations, so Pack and Unpack can be called only
        /// through an IPackable reference. The type and targetTeam values must fit in a byte,
        /// because the casts keep only the low eight bits.
        /// </summary>
        void IPackable<BattleInstruction, CProto.Pack_BattleInstruction>.Pack(CProto.Pack_BattleInstruction pack)
        {
            pack.m_bType = (byte)type;
            pack.m_nCasterIndex = casterIndex;
            pack.m_bTargetTeam = (byte)targetTeam;
            pack.m_nTargetIndex = targetIndex;
            pack.m_nSkillIndex = skillIndex;
            pack.m_nSpellId = spellId;
        }

        void IPackable<BattleInstruction, CProto.Pack_BattleInstruction>.Unpack(CProto.Pack_BattleInstruction pack)
        {
            // The byte is cast back without a range check, so a byte with no matching member still
            // yields an enum value.
            type = (BattleInstructionType)pack.m_bType;
            casterIndex = pack.m_nCasterIndex;
            targetTeam = (ActorController.Team)pack.m_bTargetTeam;
            targetIndex = pack.m_nTargetIndex;
            skillIndex = pack.m_nSkillIndex;
            spellId = pack.m_nSpellId;
        }
    }

    public class InstructionData
    {
        public BattleInstructionType type { get; set; }
        public int skillIndex { get; set; }
        public Assets.GameLogic.Data.SpellData spellData { get; set; }
        public ActorController target { get; set; }
        public int targetIndex { get; set; }

        /// <summary>
        /// With selfSaved false the teams are swapped, so the same instruction can be read from the
        /// opposing side's point of view.
        /// </summary>
        public static InstructionData FromInstruction(BattleInstruction instruction, BattleContext battleContext, bool selfSaved = true)
        {
            InstructionData data = new InstructionData();
            data.type = instruction.type;
            data.targetIndex = instruction.targetIndex;
            if (data.type != BattleInstructionType.Substitution)
            {
                var team = instruction.targetTeam == ActorController.Team.Player
                    ? battleContext.battleController.PlayerTeam
                    : battleContext.battleController.EnemyTeam;
                // For example, with targetTeam Player and selfSaved false, the target is looked up
                // in EnemyTeam at targetIndex.
                if (!selfSaved) team = instruction.targetTeam == ActorController.Team.Player
                                           ? battleContext.battleController.EnemyTeam
                                           : battleContext.battleController.PlayerTeam;
                data.skillIndex = instruction.skillIndex;
                data.target = team[instruction.targetIndex];
                // Only Spell instructions get spellData. For other kinds spellData stays null, and
                // for Substitution the target and skillIndex are also left at their defaults.
                if (instruction.type == BattleInstructionType.Spell)
                {
                    data.spellData = GameLayer.AlchemySystem.GetSpellDataById(instruction.spellId);
                }
            }
            return data;
        }
    }
}
