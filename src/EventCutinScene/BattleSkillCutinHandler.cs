/*
 * Fills a battle skill cutin with the skill user's character, a label, and a glow colored by team.
 */
using UnityEngine;

namespace EventCutinScene {
	public class BattleSkillCutinHandler : MonoBehaviour {
		public CharacterProxy characterProxy;
		public UILabel label;
		public ParticleSystem glowParticle;
		public Color playerColor;
		public Color opponentColor;

		/// <summary>
		/// Mirrors the character horizontally when its master data says it does not face right.
		/// </summary>
		public void SetCharacter(int characterId){
			characterProxy.CharacterId = characterId;
			var stats = new CharacterStats(characterId, 0);
			if(!stats.Character.FacingRight){
				characterProxy.transform.localScale = new Vector3(-1 ,1.0f,1.0f);
			}
		}

		public void SetLabel(string text){
			label.text = text;
		}

		public void SetColor(Const.Team team){
			if(team == Const.Team.Enemy){
				glowParticle.startColor = opponentColor;
			}else{
				glowParticle.startColor = playerColor;
			}
			glowParticle.enableEmission = true;
			glowParticle.Play();
		}
	}
}
