/*
 * Keeps a single shared store of player progress, settings and localized text, and shows rewarded
 * ads. The first read of getInstance creates the object and runs Init. Init picks a language from
 * the system setting, then loads the first-run flag, best score, 20 tree-book flags and mute flag
 * from PlayerPrefs, writing zeros first on a fresh install, and fills the string tables. Each
 * update method writes a PlayerPrefs key and then reads it back into its field, so the field
 * mirrors what is stored. ShowOpening stores the first-run flag, which makes later Init runs load
 * saved values instead of resetting them.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Xml.Serialization;

/// <summary>
/// Plain class rather than a component, so it is not attached to a GameObject; getInstance creates
/// it with new, and the class has no shown code that saves it with the XmlSerialization namespace
/// it imports.
/// </summary>
public class DataManager
{
    //static 인스턴스
    private static DataManager instance = null;

    //초기화
    public void Init() {

       //현재 언어 설정
       if(Application.systemLanguage == SystemLanguage.Korean)
            language = Language.KOREA;
        else if(Application.systemLanguage == SystemLanguage.Japanese)
            language = Language.JAPAN;
        else if(Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified||Application.systemLanguage == SystemLanguage.ChineseTraditional)
            language = Language.CHINA;
        else
            language = Language.ENGLISH;

        //최초 변수 설정
        isReturnTitle = false;
        // Both flags start false for the one instance that getInstance builds; ShowOpening and
        // IsReturnTitleToTrue are the only shown methods that set them.
        isShowOpening = false;

        //나무 도감
        treeBook = new int[20];

        //이하는 플레이어 설정

        //처음 시작하는 건지 저장하는 변수
        isNotFirst = PlayerPrefs.GetInt("IsFirst");
        // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install reads 0 here and
        // takes the reset branch below.
        Debug.Log(PlayerPrefs.GetInt("IsFirst"));

        //데이터 연결 시작
        if (isNotFirst == 0)
        {
            // Key names run from 1 to 20 while the array is 0-based. "IsFirst" is not written in
            // this branch, so the reset repeats on every launch until ShowOpening stores 1.
            for (int i = 0; i < 20; i++)
            {
                PlayerPrefs.SetInt("TREE" + (i + 1).ToString(), 0);
            }

            // The score is read back after the write, so bestScore matches the stored value.
            PlayerPrefs.SetInt("BestScore", 0);
            bestScore = PlayerPrefs.GetInt("BestScore");

            // Zeroes the in-memory book to match the keys just written; a new int array is already
            // zero-filled, so this only restates that state.
            for (int i = 0; i < 20; i++)
            {
                treeBook[i] = 0;
            }

            // A fresh install starts with sound on; the stored 0 is the value SetMute reads as
            // unmuted.
            PlayerPrefs.SetInt("IsMute", 0);
            isMute = false;
        }
        else if (isNotFirst == 1)
        {
            // Runs only when the flag is exactly 1. Any other stored value skips both branches,
            // which leaves bestScore 0, treeBook all zeros and isMute false, and nothing is
            // written.
            bestScore = PlayerPrefs.GetInt("BestScore");

            for (int i = 1; i <= 20; i++)
            {
                // The offset turns 1-based key names into 0-based slots. For example, i = 1 reads
                // "TREE1" into treeBook[0], and i = 20 reads "TREE20" into treeBook[19].
                treeBook[i - 1] = PlayerPrefs.GetInt("TREE" + i.ToString());
            }

            // Only 0 and 1 are recognized. Any other stored value leaves isMute at its default
            // false.
            if (PlayerPrefs.GetInt("IsMute") == 0)
            {
                isMute = false;
            }
            else if (PlayerPrefs.GetInt("IsMute") == 1)
            {
                isMute = true;
            }
        }

        //언어 설정
        lang_Tutorial = new string[4, 28];
        // The first dimension of every table has 4 rows. By their text, the rows hold Korean,
        // Japanese, Chinese and English in that order.
        lang_Exit = new string[4];
        lang_AD = new string[4];
        // Holds 20 tree lines per language, the same count as the treeBook entries.
        lang_Tree = new string[4, 20];

        //Exit
        lang_Exit[0] = "종료하시겠습니까?";
        lang_Exit[1] = "終了しますか？";
        lang_Exit[2] = "你确定要退出？";
        lang_Exit[3] = "Exit?";

        //AD
        lang_AD[0] = "광고보고 부활하기";
        lang_AD[1] = "広告を見て復活";
        lang_AD[2] = "看完广告再复活";
        lang_AD[3] = "Revive by ad?";

        //튜토리얼
        lang_Tutorial[0, 0] = "아무것도 없는 빈 모래에는 씨앗을 뿌릴 수 있습니다. 가운데 버튼을 눌러 씨앗을 뿌려 보세요.";
        // Each tutorial row holds 28 steps, columns 0 to 27. Any column left unassigned in a row
        // stays null.
        lang_Tutorial[0, 1] = "버튼은 타이밍을 맞춰 눌러야 합니다. 씨앗은 곧 나무가 됩니다.";
        lang_Tutorial[0, 2] = "타이밍을 맞추지 못하거나 잘못 누르면 오른쪽 붉은 게이지가 상승합니다.";
        lang_Tutorial[0, 3] = "화살표가 그려진 모래에서는 방향을 바꿉니다. 모래 그림에 맞는 왼쪽 버튼을 타이밍에 맞춰 눌러 보세요.";
        lang_Tutorial[0, 4] = "오아시스에서는 물을 마실 수 있습니다. 가운데 버튼을 눌러 물을 마셔 보세요.";
        lang_Tutorial[0, 5] = "물을 마시면 왼쪽 푸른 게이지가 상승합니다. 물을 5번 마시면 푸른 게이지가 가득찹니다.";
        lang_Tutorial[0, 6] = "물을 마실 때에도 타이밍을 맞춰 눌러야 합니다. 오아시스를 5번 마셔 보세요.";
        lang_Tutorial[0, 7] = "오른쪽 버튼을 눌러 방향을 바꾸세요. 타이밍이 다르거나 틀린 버튼을 누르면 붉은 게이지가 찹니다.";
        lang_Tutorial[0, 8] = "푸른 게이지가 가득차면 FEVER 상태로 변합니다. FEVER 상태가 되어 보세요.";
        lang_Tutorial[0, 9] = "용암에서는 버튼을 누르면 안돼요. 붉은 게이지가 한 번에 가득 차서 귀환 상태가 됩니다. 연습이니 한번 해보죠.";
        lang_Tutorial[0, 10] = "귀환 상태에서는 자라난 나무를 수확하면서 돌아와야 합니다. 먼저 왼쪽 버튼을 눌러보세요.";
        lang_Tutorial[0, 11] = "올바른 방향키를 누르면 이동 가능한 모래가 올라옵니다. 나무가 있는 곳까지 올려보세요.";
        lang_Tutorial[0, 12] = "나무로 이동하면 나무를 수확합니다. 나무를 최대한 많이 수확하여 귀환해야 합니다.";
        lang_Tutorial[0, 13] = "나무를 올렸으면 가운데 버튼을 눌러 나무로 이동해 보세요.";
        lang_Tutorial[0, 14] = "연속으로 나무를 수확하면 콤보 점수를 얻을 수 있습니다. 콤보가 높을수록 큰 점수를 얻습니다.";
        lang_Tutorial[0, 15] = "다시 한번 나무로 이동해 보세요.";
        lang_Tutorial[0, 16] = "만약 여러 개의 나무가 이어져 있다면 자동으로 콤보가 진행됩니다.";
        lang_Tutorial[0, 17] = "다시 한 번 나무로 이동해 보세요.";
        lang_Tutorial[0, 18] = "방향에 맞는 버튼을 눌러야 합니다 그렇지 않으면 올라온 모래가 초기화 되어 다시 눌러야 해요.";
        lang_Tutorial[0, 19] = "콤보를 유지하면서 한 번 더 나무를 수확해 보세요.";
        lang_Tutorial[0, 20] = "나무가 아닌 다른 모래로 이동하면 쌓아온 콤보가 깨집니다.";
        lang_Tutorial[0, 21] = "콤보를 한번 깨뜨려 보세요. 나무가 아닌 다른 곳으로 이동 해 보세요.";
        lang_Tutorial[0, 22] = "콤보가 초기화 됐습니다. 다시 나무를 수확하며 콤보를 쌓아 볼까요?";
        lang_Tutorial[0, 23] = "오아시스에서 자라난 야자수도 나무에 포함되니 유용하게 이용하세요.";
        lang_Tutorial[0, 24] = "또, 처음 보는 나무를 발견하면 아랫 쪽에 표시되고 나무도감에 추가 됩니다.";
        lang_Tutorial[0, 25] = "참! 캐릭터 뒤에 무너지는 모래가 보이나요?";
        lang_Tutorial[0, 26] = "천천히 가다가 저기에 휩쓸리면 같이 추락하여 죽게 되니 조심하세요.";
        lang_Tutorial[0, 27] = "이렇게 최대한 많은 나무를 심고 수확하여 출발지로 돌아와야 합니다.";
        // Row 1 repeats the same 28 steps in Japanese. A step number has to mean the same step in
        // every row so that changing the language does not change the step shown.
        lang_Tutorial[1, 0] = "何もない空き砂には種をまくことができます。真ん中のボタンを押して種をまいてください";
        lang_Tutorial[1, 1] = "ボタンはタイミングに合わせて押します。種は木になります";
        lang_Tutorial[1, 2] = "タイミングを合わせなかったり、押し間違えたら、右側の赤いゲージが上昇します";
        lang_Tutorial[1, 3] = "矢印が描かれた砂では方向を変えます。砂の絵に合う左側のボタンをタイミングに合わせて押してください";
        lang_Tutorial[1, 4] = "オアシスでは水を飲めます。真ん中のボタンを押して水を飲んでください";
        lang_Tutorial[1, 5] = "水を飲むと左の青いゲージが上昇します。水を５回飲んだら青いゲージがいっぱいになります";
        lang_Tutorial[1, 6] = "水を飲む時もタイミングに合わせてボタンを押します。オアシスを５回飲んでください";
        lang_Tutorial[1, 7] = "右側のボタンを押して方向を変えてください。タイミングが合わなかったり、間違えたボタンを押したら赤いゲージが上昇します";
        lang_Tutorial[1, 8] = "青いゲージがいっぱいになったらFEVER状態になります。FEVER状態になってください";
        lang_Tutorial[1, 9] = "溶岩ではボタンを押してはいけません。赤いゲージが一回でいっぱいになり、帰還状態になります。練習なので一回やってみましょう";
        lang_Tutorial[1, 10] = "帰還状態では育った木を収穫しながら帰還します。まず左側のボタンを押してください";
        lang_Tutorial[1, 11] = "正しい方向のボタンを押すと、移動できる砂が上がってきます。木があるところまで上げてください";
        lang_Tutorial[1, 12] = "木に移動したら木を収穫します。木をできるだけ多く収穫して帰還します";
        lang_Tutorial[1, 13] = "木を上げたら、真ん中のボタンを押して木に移動してください";
        lang_Tutorial[1, 14] = "連続で木を収穫したらコンボ点数を得られます。コンボが高いほど高い点数を得ます";
        lang_Tutorial[1, 15] = "もう一度木に移動してください";
        lang_Tutorial[1, 16] = "もしいくつの木がつながれていたら自動的にコンボができます";
        lang_Tutorial[1, 17] = "もう一度木に移動してください";
        lang_Tutorial[1, 18] = "方向に合うボタンを押します。でなければ上げた砂が初期化され、また押さなければなりません";
        lang_Tutorial[1, 19] = "コンボを維持しながら、もう一度木を収穫してください";
        lang_Tutorial[1, 20] = "木ではなくほかの砂に移動すると、積んできたコンボが切れます";
        lang_Tutorial[1, 21] = "コンボを切ってください。木ではないところに移動してください";
        lang_Tutorial[1, 22] = "コンボが初期化されました。もう一度木を収穫しながらコンボを積んでみましょうか";
        lang_Tutorial[1, 23] = "オアシスから育ったヤシの木も木に含まれるので容易に利用してください";
        lang_Tutorial[1, 24] = "また、初めて見る木を発見したら、下に表示され、木の図鑑に追加されます";
        lang_Tutorial[1, 25] = "そうだ！キャラクターの後ろに崩れていく砂が見えますか？";
        lang_Tutorial[1, 26] = "ゆっくり行ってあそこに巻き込まれたら、一緒に墜落して死にますので注意してください";
        lang_Tutorial[1, 27] = "こうしてできるだけ多くの木を植えて収穫し、出発地に戻ります";
        // Row 2 holds the same 28 steps in Chinese.
        lang_Tutorial[2, 0] = "什么也没有的沙子上你可以撒种。点击中间的按钮可以撒种。";
        lang_Tutorial[2, 1] = "点击要算好时间。种子马上会变成一棵树。";
        lang_Tutorial[2, 2] = "算要是不好时间或点击失败的话,右边的计量器会上升。";
        lang_Tutorial[2, 3] = "画有箭头的沙子上你可以改变方向。算好时间，按一下左边的适合沙子的按钮。";
        lang_Tutorial[2, 4] = "在绿洲可以喝水。按中间的按钮喝喝水看看。";
        lang_Tutorial[2, 5] = "喝完水左边的绿色计量器会上升。喝5次水绿色计量器会满满的。";
        lang_Tutorial[2, 6] = "喝水的时候也得算好时间。 喝5次绿洲看看。";
        lang_Tutorial[2, 7] = "按右边的按钮改变方向。 时间不合或按错按钮的话，红色计量器会变得满满的。";
        lang_Tutorial[2, 8] = "绿色计量器变满，会变成FEVER状态。努力变成FEVER状态吧。";
        lang_Tutorial[2, 9] = "在熔岩不可以按按钮。 红色计量器一下子会变满，会回到初始状态。先练习一下吧。";
        lang_Tutorial[2, 10] = "在初始状态下得边收获成长的树，边回来。 先按一下左边的按钮。";
        lang_Tutorial[2, 11] = "按住正确的方向舵，可以移动的沙子会上升。把方向舵拉升到大树的位子。";
        lang_Tutorial[2, 12] = "移动到大树的位子就可以获得那颗树。尽量获得更多的树再归还。";
        lang_Tutorial[2, 13] = "把树拉上来了就按中间的按钮移动到大叔的位子。";
        lang_Tutorial[2, 14] = "连续获得大树，你就可以得到套餐分数。套餐分数越高就可以得到更高的分数。";
        lang_Tutorial[2, 15] = "再移动到大树的位子看看。";
        lang_Tutorial[2, 16] = "要是几棵树连在一起的话，就会自动处理套餐分数。";
        lang_Tutorial[2, 17] = "在移动到树的位子看看。";
        lang_Tutorial[2, 18] = "必须按正确的方向按钮。要不然上升的沙子会变成初始化状态，需要重新按。";
        lang_Tutorial[2, 19] = "在保持套餐分数的状态下，再次收获大树看看吧。";
        lang_Tutorial[2, 20] = "移要是动到树以外的沙子上，攒下来的套餐分数会被破坏。";
        lang_Tutorial[2, 21] = "打破套餐分数看看吧。 移动到除了树以外的别的地方。";
        lang_Tutorial[2, 22] = "套餐变初始化了。重新获得树，再积分看看";
        lang_Tutorial[2, 23] = "在绿洲生长的椰子树也是跟大树一样有用。";
        lang_Tutorial[2, 24] = "还有，发现第一次看到的新树，下方会有标志，还会被添加到大树图鉴里。";
        lang_Tutorial[2, 25] = "对了，看见卡通后面正在倒塌的沙子了吗？";
        lang_Tutorial[2, 26] = "经过那堆沙子的时候要小心，要是卷入倒塌的沙子里面会死掉的。";
        lang_Tutorial[2, 27] = "就这样尽量种更多的树，并收获它，然后再回到出发地。";
        // Row 3 holds the English steps. If a step is added, every row and the 28 in the array
        // size must grow together, or assigning index 28 throws IndexOutOfRangeException.
        lang_Tutorial[3, 0] = "you can sprinkle seeds on the empty land. Press the middle button the sprinkle the seeds.";
        lang_Tutorial[3, 1] = "You have to press the button at the right timing. The seed becomes a tree.";
        lang_Tutorial[3, 2] = "If you miss the timing or press the wrong button, the red gauge increases.";
        lang_Tutorial[3, 3] = "You can change directions on the sand with an arrow. Try pressing the button on the left.";
        lang_Tutorial[3, 4] = "You can drink water in the oasis. Drink the water by pressing the middle button.";
        lang_Tutorial[3, 5] = "When you drink the water, the blue gauge increases on the left. The blue gauge will be filled if you drink the water 5 times.";
        lang_Tutorial[3, 6] = "You have to press at the right timing even when drinking the water. Try drinking the water 5 times.";
        lang_Tutorial[3, 7] = "Change directions by pressing the right button. The red gauge will be filled if you miss the timing or press the wrong button.";
        lang_Tutorial[3, 8] = "When the blue gauge is filled, it turns to FEVER status. Try reaching the status.";
        lang_Tutorial[3, 9] = "You must not press the button in the lava. The red gauge will be filled and you will return to the start. Let's try it as it is just a practice.";
        lang_Tutorial[3, 10] = "In the return status, you have to come back while harvesting the grown trees. First, press the left button.";
        lang_Tutorial[3, 11] = "If you press the right direction button, sand where you can move to shows up. Bring it up to the tree.";
        lang_Tutorial[3, 12] = "After moving to the trees, harvest them. You have to return after harvesting as many as you can.";
        lang_Tutorial[3, 13] = "After raising the sand to the tree, press the middle button to move to the tree.";
        lang_Tutorial[3, 14] = "You will get a combo score if you repeatedly harvest tree. You will get a better score if the combo score is higher.";
        lang_Tutorial[3, 15] = "Move toward the trees again.";
        lang_Tutorial[3, 16] = "If the trees are connected, you will automatically receive combo score.";
        lang_Tutorial[3, 17] = "Move to the tree again.";
        lang_Tutorial[3, 18] = "You have to press the right direction button, or else the sand will be initialized and you have to press the button again.";
        lang_Tutorial[3, 19] = "While maintaining the combo, harvest the trees again.";
        lang_Tutorial[3, 20] = "You will lose the combo score if you move to the sand instead of trees.";
        lang_Tutorial[3, 21] = "Try breaking the combo score. Move to a place besides trees.";
        lang_Tutorial[3, 22] = "The combo is initialized. Let's accumulate the combo score by harvesting trees again.";
        lang_Tutorial[3, 23] = "The palm trees in the oasis are counted as trees, so please use them as well!";
        lang_Tutorial[3, 24] = "Also, if you discover an unseen tree, a sign will appear at the bottom and it will be added to the illustrated guide of trees.";
        lang_Tutorial[3, 25] = "Oh! Do you see the collapsing sand behind the character?";
        lang_Tutorial[3, 26] = "If you walk slowly, you might fall and be swept away with the sand. Be careful!";
        lang_Tutorial[3, 27] = "Like this, you have to plant as many trees, harvest them and come back to the starting point.";
        //tree
        lang_Tree[0, 0] = "모든 일의 시작은 처음이다";
        // Column c of this table sits next to treeBook[c] and the PlayerPrefs key "TREE" + (c +
        // 1), since all three have 20 entries.
        lang_Tree[0, 1] = "여러번의 시작은 꽃을 피우리라";
        lang_Tree[0, 2] = "시작이 익숙해질 때 즈음";
        lang_Tree[0, 3] = "익숙함 속에 소중함";
        lang_Tree[0, 4] = "세 번째 사막의 별";
        lang_Tree[0, 5] = "세 번째 사막의 달";
        lang_Tree[0, 6] = "네 번째 무대의 관중";
        lang_Tree[0, 7] = "네 번째 무대의 연기자";
        lang_Tree[0, 8] = "세계의 끝에도 나무가 있을까";
        lang_Tree[0, 9] = "많은 길을 걸어왔다";
        lang_Tree[0, 10] = "사막의 오아시스";
        lang_Tree[0, 11] = "오아시스 속에 핀 꽃";
        lang_Tree[0, 12] = "인생은 회전의 연속";
        lang_Tree[0, 13] = "진퇴양난";
        lang_Tree[0, 14] = "이곳이 천국이로다";
        lang_Tree[0, 15] = "행운의 연속";
        lang_Tree[0, 16] = "세 번의 행운";
        lang_Tree[0, 17] = "처음 보는 행운";
        lang_Tree[0, 18] = "유종의 미를 거두길";
        lang_Tree[0, 19] = "행운 가득한 귀향길";

        // Japanese tree lines, in the same column order as row 0.
        lang_Tree[1, 0] = "すべての始めは初めである";
        lang_Tree[1, 1] = "数回の始めは花を咲かすだろう";
        lang_Tree[1, 2] = "始めが慣れてくる頃";
        lang_Tree[1, 3] = "慣れの中の大切さ";
        lang_Tree[1, 4] = "三つ目の砂漠の星";
        lang_Tree[1, 5] = "三つ目の砂漠の月";
        lang_Tree[1, 6] = "四つ目の舞台の観衆";
        lang_Tree[1, 7] = "四つ目の舞台の役者";
        lang_Tree[1, 8] = "世界の果てにも木はあるのだろうか";
        lang_Tree[1, 9] = "無数の道を歩いてきた";
        lang_Tree[1, 10] = "砂漠のオアシス";
        lang_Tree[1, 11] = "オアシスの中に咲いた花";
        lang_Tree[1, 12] = "人生は回転の連続";
        lang_Tree[1, 13] = "進退両難";
        lang_Tree[1, 14] = "ここが天国なのだ";
        lang_Tree[1, 15] = "幸運の連続";
        lang_Tree[1, 16] = "三回の幸運";
        lang_Tree[1, 17] = "始めてみる幸運";
        lang_Tree[1, 18] = "有終の美を飾るように";
        lang_Tree[1, 19] = "幸運で満ちる帰郷の道";

        // Chinese tree lines, in the same column order.
        lang_Tree[2, 0] = "所有事情的开始都是第一次。";
        lang_Tree[2, 1] = "多次开始会开花结果。";
        lang_Tree[2, 2] = "等熟悉的时候";
        lang_Tree[2, 3] = "熟悉中的珍贵";
        lang_Tree[2, 4] = "第三个沙漠的星星";
        lang_Tree[2, 5] = "第三个沙漠的月亮";
        lang_Tree[2, 6] = "第四个舞台的观众";
        lang_Tree[2, 7] = "第四个舞台的演员";
        lang_Tree[2, 8] = "世界的尽头也会有大树吗？";
        lang_Tree[2, 9] = "走了很多的路";
        lang_Tree[2, 10] = "沙漠里的绿洲";
        lang_Tree[2, 11] = "绿洲里开的花";
        lang_Tree[2, 12] = "人生是回转的连续";
        lang_Tree[2, 13] = "进退两难";
        lang_Tree[2, 14] = "这里就是天堂";
        lang_Tree[2, 15] = "幸运的连续";
        lang_Tree[2, 16] = "三次的幸运";
        lang_Tree[2, 17] = "第一次看到幸运";
        lang_Tree[2, 18] = "但愿有始有终";
        lang_Tree[2, 19] = "充满幸运的归乡路";

        // English tree lines, in the same column order.
        lang_Tree[3, 0] = "The beginning of everything is the first time";
        lang_Tree[3, 1] = "Starting many times will bear a fruit";
        lang_Tree[3, 2] = "When you get used to the start";
        lang_Tree[3, 3] = "preciousness inside familiarity";
        lang_Tree[3, 4] = "star of the third desert";
        lang_Tree[3, 5] = "moon of the third desert";
        lang_Tree[3, 6] = "audiences of the fourth stage";
        lang_Tree[3, 7] = "actor of the fourth stage";
        lang_Tree[3, 8] = "Would a tree exist at the end of the world?";
        lang_Tree[3, 9] = "I have walked through a long way.";
        lang_Tree[3, 10] = "Oasis of a desert";
        lang_Tree[3, 11] = "a flower bloomed in the oasis";
        lang_Tree[3, 12] = "life is a repetition of rotation";
        lang_Tree[3, 13] = "a dilemma";
        lang_Tree[3, 14] = "this is heaven";
        lang_Tree[3, 15] = "continuation of luck";
        lang_Tree[3, 16] = "three times of luck";
        lang_Tree[3, 17] = "an unseen luck";
        lang_Tree[3, 18] = "hope to bring a successful ending";
        lang_Tree[3, 19] = "the way back home filled with luck";
    }

    //함수 ------------------------------------------------------------------------

    //나무책 초기화 함수
    public void DataInit() {
        // Resets only the stored keys TREE1 to TREE20. The treeBook array in memory keeps its
        // current values, and bestScore, mute and the first-run flag are untouched.
        for (int i = 0; i < 20; i++)
        {
            PlayerPrefs.SetInt("TREE" + (i + 1).ToString(), 0);
        }
    }

    //플레이어 설정 관련 함수
    public bool SetMute() {
        // Flips the mute state and returns the new one, so true means sound is now off. The
        // else-if test always holds when the first test fails, so exactly one branch runs.
        if (isMute)
        {
            PlayerPrefs.SetInt("IsMute", 0);
            isMute = false;
        }
        else if (!isMute)
        {
            // 1 is the stored value that Init reads back as muted.
            PlayerPrefs.SetInt("IsMute", 1);
            isMute = true;
        }

        return isMute;
    }

    //최고 점수 갱신
    public void UpdateBestScore (int tmpBestScore) {
        // Overwrites the stored score with no comparison, so the caller must check against
        // bestScore first. For example, passing 50 while bestScore is 120 lowers both to 50.
        PlayerPrefs.SetInt("BestScore", tmpBestScore);
        bestScore = PlayerPrefs.GetInt("BestScore");
    }

    //나무 도감 갱신
    public void UpdateTreeBook(int tmpTreeNum)
    {
        // tmpTreeNum is 1-based, from 1 to 20. For example, 3 sets "TREE3" to 1 and treeBook[2] to
        // 1. A value of 0 or 21 writes its key first and then throws IndexOutOfRangeException on
        // the array.
        PlayerPrefs.SetInt("TREE" + tmpTreeNum.ToString(), 1);
        treeBook[tmpTreeNum - 1] = PlayerPrefs.GetInt("TREE" + tmpTreeNum.ToString());
    }

    //오프닝 관련
    public void ShowOpening()
    {
        // Storing 1 makes every later Init take the load branch instead of the reset branch.
        PlayerPrefs.SetInt("IsFirst", 1);
        isNotFirst = PlayerPrefs.GetInt("IsFirst");
        // Nothing in this class sets the flag back to false.
        isShowOpening = true;
    }

    //홈으로 돌아간 거 처리
    public void IsReturnTitleToTrue()
    {
        // Only sets the flag. No shown code clears it, so it stays true for the rest of the
        // instance's life.
        isReturnTitle = true;
    }

    //광고 관련
    public void ShowRewardedAd()
    {
        // Plays the ad at the "rewardedVideo" placement. The outcome arrives later through
        // HandleShowResult, not as a return value.
        Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleShowResult });
    }

    // AskAD stopped time and AfterAD does not restore it, so a watched ad sets it back here.
    private void HandleShowResult(ShowResult result)
    {
        // Looks the object up by name each time the ad closes, so a GameObject named "GameManager"
        // carrying a GameManager component must exist at that moment, or GetComponent is called on
        // null.
        GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        // Only a fully watched ad counts as the reward. Skipped and Failed both take the else
        // branch.
        if (result == ShowResult.Finished)
        {
            Time.timeScale = 1;
            gameManager.AfterAD();
        }
        else
        {
            // This path does not reset Time.timeScale here.
            gameManager.ChangeComing();
        }
    }

    //get,set------------------------------------------------------------
    public static DataManager getInstance
    {
        // Lazy creation: the first access builds the object and runs Init, so PlayerPrefs loading
        // and table filling happen on the first use. Later reads return the same object. The null
        // check has no lock.
        get
        {
            if (instance == null)
            {
                // The instance is assigned before Init runs.
                instance = new DataManager();
                instance.Init();
            }

            return instance;
        }
    }

    //변수
    public Language language;                                      //현재 언어
    /// <summary>
    /// Set to true by ShowOpening.
    /// </summary>
    public bool isShowOpening;                                     //오프닝 진행 중인지
    public bool isReturnTitle;                                     //홈으로 돌아간 건지
    /// <summary>
    /// Int copy of the "IsFirst" key: 0 on a fresh install, 1 after ShowOpening.
    /// </summary>
    public int isNotFirst;                                         //처음 시작하는 건지
    /// <summary>
    /// Mirrors the "BestScore" key after every write.
    /// </summary>
    public int bestScore;                                          //최고 점수  
    /// <summary>
    /// 20 slots, each 0 or 1. The slot index is the tree number minus 1.
    /// </summary>
    public int[] treeBook;                                         //나무 도감

    /// <summary>
    /// Mirrors the "IsMute" key, where 1 means muted.
    /// </summary>
    public bool isMute;                                            //음소거인지
    
    /// <summary>
    /// Indexed [language row, tree column] with a 4 by 20 shape.
    /// </summary>
    public string[,] lang_Tree;
    /// <summary>
    /// One string per language row.
    /// </summary>
    public string[] lang_Exit;
    /// <summary>
    /// One string per language row, in the same order as lang_Exit.
    /// </summary>
    public string[] lang_AD;
    /// <summary>
    /// Indexed [language row, tutorial step] with a 4 by 28 shape.
    /// </summary>
    public string[,] lang_Tutorial;
}
