/*
 * Plays the boss-defeated banner: it loads the current boss's sprite and name from GameController,
 * shows the texts and runs DOTween scale and fade tweens. This object's own Image fades in to 0.8
 * alpha, and after 2.3 seconds it hides the children and fades out before deactivating the object.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BossDefeatedAnim : MonoBehaviour
{
	public Text titleText;
	public Text bossNameText;
	public Text defeatedText;

	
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
		SoundMananger.instance.Play("BossDefeat");
		// Both arrays are read at currentBossIdx, so that index must be valid for each of them.
		bossImage.sprite=GameController.instance.bossesSprites
			[GameController.instance.currentBossIdx];
		bossNameText.text=GameController.instance.bossNames
			[GameController.instance.currentBossIdx];

		bossNameText.gameObject.SetActive(true);
		titleText.gameObject.SetActive(true);
		defeatedText.gameObject.SetActive(true);
		bossImage.gameObject.SetActive(false);

		bossImage.DOFade(0.1f,0.001f).OnStart(()=>{
			bossImage.gameObject.SetActive(true);
		});
		titleText.transform.DOShakeScale(0.5f,1,10,90,true);
		defeatedText.transform.localScale=new Vector3(0,0,0);
		defeatedText.transform.DOScale(new Vector3(1,1,1),1).SetDelay(0.1f).SetEase(Ease.InOutElastic);

		// The image shrinks from scale 12 to scale 6 over one second while fading up from 0.1
		// alpha.
		bossImage.transform.localScale=new Vector3(12,12,12);
		bossImage.transform.DOScale(new Vector3(6,6,6),1);
		bossImage.DOFade(1,1f);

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
			defeatedText.gameObject.SetActive(false);
		});
	}
}
