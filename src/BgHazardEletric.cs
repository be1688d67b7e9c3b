/*
 * An electric hazard: a body that reaches it plays a shock death, with no score, sprite swap or
 * Destroy. If a Breakable is attached, the hook may voice a TV or glass comment and then deals 666
 * damage to the Breakable.
 */
using UnityEngine;

public class BgHazardEletric : BgHazard
{
    public JackVoiceCategory.JackVoiceCat jackCommentType = JackVoiceCategory.JackVoiceCat.AcidAndLava;

    internal override void GetBody(CharacterBasic character)
    {
        character.PlayShockDeath();
        BodyHitThisObject(character);
    }

    public override void BodyHitThisObject(CharacterBasic character)
    {
        base.BodyHitThisObject(character);
        Breakable bk = GetComponent<Breakable>();
        if(bk)
        {
            if(jackCommentType == JackVoiceCategory.JackVoiceCat.TvDeath || jackCommentType == JackVoiceCategory.JackVoiceCat.GlassKill)
            {
                JackVoiceHelper.Say(jackCommentType);
            }
            bk.DoDamage(666, transform.position, CharacterZero.DamageType.Standard, Vector3.up);
        }
    }
}
