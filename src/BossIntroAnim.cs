/*
 * Plays the boss-intro banner: it shows the current boss's sprite and name, shakes the title and
 * punches the name's scale. This object's Image fades in to 0.8 alpha before the delayed fade-out
 * hides the children and deactivates the object.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BossIntroAnim : MonoBehaviour
{
	public Text titleText;
	public Text bossNameText;
	public Image bossImage;
	private Vector3 defaultPos;
	private Sprite defaultSprite;

	void Start()
	{
		
	}

	//flashes the text with effect
	public void play()
	{
		if(defaultSprite!=null){
		}
		SoundMananger.instance.Play("BossIntro");
		bossImage.sprite=GameController.instance.bossesSprites
			[GameController.instance.currentBossIdx];
		bossNameText.text=GameController.instance.bossNames
			[GameController.instance.currentBossIdx];

		bossNameText.gameObject.SetActive(true);
		titleText.gameObject.SetActive(true);
		bossImage.gameObject.SetActive(false);

		bossImage.DOFade(0.1f,0.001f).OnStart(()=>{
			bossImage.gameObject.SetActive(true);
		});
		titleText.transform.DOShakeScale(0.5f,1,10,90,true);

		bossImage.transform.localScale=new Vector3(12,12,12);
		bossImage.transform.DOScale(new Vector3(6,6,6),1);

		bossImage.DOFade(1,1f);

		// Punches the name text's scale by up to 2 on each axis over one second, then returns it
		// to its starting scale.
		bossNameText.transform.DOPunchScale(new Vector3(2,2,2),1f,10,1);

		this.GetComponent<Image>().DOFade(0,0.01f).OnComplete(()=>{
			this.gameObject.SetActive(true);
			this.GetComponent<Image>().DOFade(0.8f,0.2f);

		});
		this.GetComponent<Image>().DOFade(0,0.3f).SetDelay(2.3f).OnComplete(()=>{
			this.gameObject.SetActive(false);

		}).OnStart(()=>{

			bossNameText.gameObject.SetActive(false);
			titleText.gameObject.SetActive(false);
			bossImage.gameObject.SetActive(false);
		});
	}
}
