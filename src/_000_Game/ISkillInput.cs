/*
 * Reports whether the skill input is currently in use.
 */
namespace _000_Game
{
    public interface ISkillInput 
    {
        bool IsUsingSkill { get; }
    }
}
