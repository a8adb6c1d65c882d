/*
 * Gives blackjack play advice from a fixed 27-by-10 table of action codes. The constructor fills
 * CheatTable once. GetAdvice checks the dealer's up card and the player's card values, turns them
 * into a column and a row, and returns the stored code, or an empty string for any input it
 * rejects. AdviceTranslate turns a code into a display word, dropping the double when doubling is
 * not allowed. GetAdvice needs the first two player values in ascending order, which
 * OrderPlayerValue produces, so callers sort the hand before asking for advice.
 */
using System;
using System.Collections.Generic;

namespace BravaRa
{
    public class Advice
    {
        /// <summary>
        /// Rows are player hands and columns are the dealer's up card. Rows 0 to 9 are totals 8 (or
        /// less) through 17 (or more). Rows 10 to 16 are an ace with a 2 through 8, rows 17 to 25
        /// are pairs of 2s through 10s, and row 26 is a pair of aces. Columns 0 to 8 are dealer
        /// values 2 through 10, and column 9 is the ace (value 1). Cells hold "H", "S", "D", "DS"
        /// or "P". The field is public and writable, so any change here alters every later
        /// GetAdvice result.
        /// </summary>
        public String[,] CheatTable;

        /// <summary>
        /// Fills all 270 cells. A cell left unassigned would stay null; GetAdvice would return that
        /// null, and AdviceTranslate's switch would map it to an empty string.
        /// </summary>
        public Advice()
        {
            #region 建構CheatTable表
            //建構CheatTable表
            CheatTable = new String[27, 10];
            //setting CheatTable [HARD, H] = 0, [HARD, D] = 0, [HARD, S] = 0, [HARD, DS] = 0, [HARD, P] = 0
            //first
            CheatTable[0, 0] = "H";
            // Row 0, totals of 8 or below: hit against every dealer card.
            CheatTable[0, 1] = "H";
            CheatTable[0, 2] = "H";
            CheatTable[0, 3] = "H";
            CheatTable[0, 4] = "H";
            CheatTable[0, 5] = "H";
            CheatTable[0, 6] = "H";
            CheatTable[0, 7] = "H";
            CheatTable[0, 8] = "H";
            CheatTable[0, 9] = "H";
            //second
            CheatTable[1, 0] = "H";
            // Row 1, total 9: double against dealer 3 to 6, otherwise hit.
            CheatTable[1, 1] = "D";
            CheatTable[1, 2] = "D";
            CheatTable[1, 3] = "D";
            CheatTable[1, 4] = "D";
            CheatTable[1, 5] = "H";
            CheatTable[1, 6] = "H";
            CheatTable[1, 7] = "H";
            CheatTable[1, 8] = "H";
            CheatTable[1, 9] = "H";
            //third
            CheatTable[2, 0] = "D";
            // Row 2, total 10: double against dealer 2 to 9, hit against 10 and ace.
            CheatTable[2, 1] = "D";
            CheatTable[2, 2] = "D";
            CheatTable[2, 3] = "D";
            CheatTable[2, 4] = "D";
            CheatTable[2, 5] = "D";
            CheatTable[2, 6] = "D";
            CheatTable[2, 7] = "D";
            CheatTable[2, 8] = "H";
            CheatTable[2, 9] = "H";
            //fourth
            CheatTable[3, 0] = "D";
            // Row 3, total 11: double against everything except the ace.
            CheatTable[3, 1] = "D";
            CheatTable[3, 2] = "D";
            CheatTable[3, 3] = "D";
            CheatTable[3, 4] = "D";
            CheatTable[3, 5] = "D";
            CheatTable[3, 6] = "D";
            CheatTable[3, 7] = "D";
            CheatTable[3, 8] = "D";
            CheatTable[3, 9] = "H";
            //fifth
            CheatTable[4, 0] = "H";
            // Row 4, total 12: stand only against dealer 4 to 6.
            CheatTable[4, 1] = "H";
            CheatTable[4, 2] = "S";
            CheatTable[4, 3] = "S";
            CheatTable[4, 4] = "S";
            CheatTable[4, 5] = "H";
            CheatTable[4, 6] = "H";
            CheatTable[4, 7] = "H";
            CheatTable[4, 8] = "H";
            CheatTable[4, 9] = "H";
            //sixth
            CheatTable[5, 0] = "S";
            // Rows 5 to 8 (totals 13 to 16) share one pattern: stand against dealer 2 to 6, hit
            // against 7 and up.
            CheatTable[5, 1] = "S";
            CheatTable[5, 2] = "S";
            CheatTable[5, 3] = "S";
            CheatTable[5, 4] = "S";
            CheatTable[5, 5] = "H";
            CheatTable[5, 6] = "H";
            CheatTable[5, 7] = "H";
            CheatTable[5, 8] = "H";
            CheatTable[5, 9] = "H";
            //seven
            CheatTable[6, 0] = "S";
            // Row 6, total 14, same codes as 13.
            CheatTable[6, 1] = "S";
            CheatTable[6, 2] = "S";
            CheatTable[6, 3] = "S";
            CheatTable[6, 4] = "S";
            CheatTable[6, 5] = "H";
            CheatTable[6, 6] = "H";
            CheatTable[6, 7] = "H";
            CheatTable[6, 8] = "H";
            CheatTable[6, 9] = "H";
            //eight
            CheatTable[7, 0] = "S";
            // Row 7, total 15, same codes as 13.
            CheatTable[7, 1] = "S";
            CheatTable[7, 2] = "S";
            CheatTable[7, 3] = "S";
            CheatTable[7, 4] = "S";
            CheatTable[7, 5] = "H";
            CheatTable[7, 6] = "H";
            CheatTable[7, 7] = "H";
            CheatTable[7, 8] = "H";
            CheatTable[7, 9] = "H";
            //nine
            CheatTable[8, 0] = "S";
            // Row 8, total 16, same codes as 13.
            CheatTable[8, 1] = "S";
            CheatTable[8, 2] = "S";
            CheatTable[8, 3] = "S";
            CheatTable[8, 4] = "S";
            CheatTable[8, 5] = "H";
            CheatTable[8, 6] = "H";
            CheatTable[8, 7] = "H";
            CheatTable[8, 8] = "H";
            CheatTable[8, 9] = "H";
            //ten
            CheatTable[9, 0] = "S";
            // Row 9 holds every total clamped to 17, including soft 18 to 21 and totals above 21:
            // always stand.
            CheatTable[9, 1] = "S";
            CheatTable[9, 2] = "S";
            CheatTable[9, 3] = "S";
            CheatTable[9, 4] = "S";
            CheatTable[9, 5] = "S";
            CheatTable[9, 6] = "S";
            CheatTable[9, 7] = "S";
            CheatTable[9, 8] = "S";
            CheatTable[9, 9] = "S";
            //eleven
            CheatTable[10, 0] = "H";
            // Row 10, ace with 2 (first two values 1 and 2): double against dealer 5 and 6,
            // otherwise hit.
            CheatTable[10, 1] = "H";
            CheatTable[10, 2] = "H";
            CheatTable[10, 3] = "D";
            CheatTable[10, 4] = "D";
            CheatTable[10, 5] = "H";
            CheatTable[10, 6] = "H";
            CheatTable[10, 7] = "H";
            CheatTable[10, 8] = "H";
            CheatTable[10, 9] = "H";
            //twleve
            CheatTable[11, 0] = "H";
            // Row 11, ace with 3: same pattern as ace with 2.
            CheatTable[11, 1] = "H";
            CheatTable[11, 2] = "H";
            CheatTable[11, 3] = "D";
            CheatTable[11, 4] = "D";
            CheatTable[11, 5] = "H";
            CheatTable[11, 6] = "H";
            CheatTable[11, 7] = "H";
            CheatTable[11, 8] = "H";
            CheatTable[11, 9] = "H";
            //thirteen
            CheatTable[12, 0] = "H";
            // Row 12, ace with 4: double against dealer 4 to 6, otherwise hit.
            CheatTable[12, 1] = "H";
            CheatTable[12, 2] = "D";
            CheatTable[12, 3] = "D";
            CheatTable[12, 4] = "D";
            CheatTable[12, 5] = "H";
            CheatTable[12, 6] = "H";
            CheatTable[12, 7] = "H";
            CheatTable[12, 8] = "H";
            CheatTable[12, 9] = "H";
            //fourteen
            CheatTable[13, 0] = "H";
            // Row 13, ace with 5: same codes as ace with 4.
            CheatTable[13, 1] = "H";
            CheatTable[13, 2] = "D";
            CheatTable[13, 3] = "D";
            CheatTable[13, 4] = "D";
            CheatTable[13, 5] = "H";
            CheatTable[13, 6] = "H";
            CheatTable[13, 7] = "H";
            CheatTable[13, 8] = "H";
            CheatTable[13, 9] = "H";
            //fifteen
            CheatTable[14, 0] = "H";
            // Row 14, ace with 6: double against dealer 3 to 6, otherwise hit.
            CheatTable[14, 1] = "D";
            CheatTable[14, 2] = "D";
            CheatTable[14, 3] = "D";
            CheatTable[14, 4] = "D";
            CheatTable[14, 5] = "H";
            CheatTable[14, 6] = "H";
            CheatTable[14, 7] = "H";
            CheatTable[14, 8] = "H";
            CheatTable[14, 9] = "H";
            //sixteen
            CheatTable[15, 0] = "S";
            // Row 15, ace with 7: "DS" against dealer 3 to 6, stand against 2, 7 and 8, hit
            // against 9, 10 and ace.
            CheatTable[15, 1] = "DS";
            CheatTable[15, 2] = "DS";
            CheatTable[15, 3] = "DS";
            CheatTable[15, 4] = "DS";
            CheatTable[15, 5] = "S";
            CheatTable[15, 6] = "S";
            CheatTable[15, 7] = "H";
            CheatTable[15, 8] = "H";
            CheatTable[15, 9] = "H";
            //seventeen
            CheatTable[16, 0] = "S";
            // Row 16, ace with 8: always stand.
            CheatTable[16, 1] = "S";
            CheatTable[16, 2] = "S";
            CheatTable[16, 3] = "S";
            CheatTable[16, 4] = "S";
            CheatTable[16, 5] = "S";
            CheatTable[16, 6] = "S";
            CheatTable[16, 7] = "S";
            CheatTable[16, 8] = "S";
            CheatTable[16, 9] = "S";
            #endregion

            #region 建構CheatTable表
            //建構CheatTable表
            //setting CheatTable [SOFT, H] = 0, [SOFT, D] = 0, [SOFT, S] = 0, [SOFT, DS] = 0, [SOFT, P] = 0
            //first
            CheatTable[17, 0] = "P";
            // Row 17, pair of 2s: split against dealer 2 to 7, otherwise hit.
            CheatTable[17, 1] = "P";
            CheatTable[17, 2] = "P";
            CheatTable[17, 3] = "P";
            CheatTable[17, 4] = "P";
            CheatTable[17, 5] = "P";
            CheatTable[17, 6] = "H";
            CheatTable[17, 7] = "H";
            CheatTable[17, 8] = "H";
            CheatTable[17, 9] = "H";
            //second
            CheatTable[18, 0] = "P";
            // Row 18, pair of 3s: same codes as 2s.
            CheatTable[18, 1] = "P";
            CheatTable[18, 2] = "P";
            CheatTable[18, 3] = "P";
            CheatTable[18, 4] = "P";
            CheatTable[18, 5] = "P";
            CheatTable[18, 6] = "H";
            CheatTable[18, 7] = "H";
            CheatTable[18, 8] = "H";
            CheatTable[18, 9] = "H";
            //thrid
            CheatTable[19, 0] = "H";
            // Row 19, pair of 4s: split only against dealer 5 and 6.
            CheatTable[19, 1] = "H";
            CheatTable[19, 2] = "H";
            CheatTable[19, 3] = "P";
            CheatTable[19, 4] = "P";
            CheatTable[19, 5] = "H";
            CheatTable[19, 6] = "H";
            CheatTable[19, 7] = "H";
            CheatTable[19, 8] = "H";
            CheatTable[19, 9] = "H";
            //fourth
            CheatTable[20, 0] = "D";
            // Row 20, pair of 5s: never split; the codes match total 10 in row 2.
            CheatTable[20, 1] = "D";
            CheatTable[20, 2] = "D";
            CheatTable[20, 3] = "D";
            CheatTable[20, 4] = "D";
            CheatTable[20, 5] = "D";
            CheatTable[20, 6] = "D";
            CheatTable[20, 7] = "D";
            CheatTable[20, 8] = "H";
            CheatTable[20, 9] = "H";
            //fifth
            CheatTable[21, 0] = "P";
            // Row 21, pair of 6s: split against dealer 2 to 6.
            CheatTable[21, 1] = "P";
            CheatTable[21, 2] = "P";
            CheatTable[21, 3] = "P";
            CheatTable[21, 4] = "P";
            CheatTable[21, 5] = "H";
            CheatTable[21, 6] = "H";
            CheatTable[21, 7] = "H";
            CheatTable[21, 8] = "H";
            CheatTable[21, 9] = "H";
            //sixth
            CheatTable[22, 0] = "P";
            // Row 22, pair of 7s: split against dealer 2 to 7.
            CheatTable[22, 1] = "P";
            CheatTable[22, 2] = "P";
            CheatTable[22, 3] = "P";
            CheatTable[22, 4] = "P";
            CheatTable[22, 5] = "P";
            CheatTable[22, 6] = "H";
            CheatTable[22, 7] = "H";
            CheatTable[22, 8] = "H";
            CheatTable[22, 9] = "H";
            //seven
            CheatTable[23, 0] = "P";
            // Row 23, pair of 8s: split against every dealer card.
            CheatTable[23, 1] = "P";
            CheatTable[23, 2] = "P";
            CheatTable[23, 3] = "P";
            CheatTable[23, 4] = "P";
            CheatTable[23, 5] = "P";
            CheatTable[23, 6] = "P";
            CheatTable[23, 7] = "P";
            CheatTable[23, 8] = "P";
            CheatTable[23, 9] = "P";
            //eight
            CheatTable[24, 0] = "P";
            // Row 24, pair of 9s: split except against dealer 7, 10 and ace, where it stands.
            CheatTable[24, 1] = "P";
            CheatTable[24, 2] = "P";
            CheatTable[24, 3] = "P";
            CheatTable[24, 4] = "P";
            CheatTable[24, 5] = "S";
            CheatTable[24, 6] = "P";
            CheatTable[24, 7] = "P";
            CheatTable[24, 8] = "S";
            CheatTable[24, 9] = "S";
            //nine
            CheatTable[25, 0] = "S";
            // Row 25, pair of 10s: always stand.
            CheatTable[25, 1] = "S";
            CheatTable[25, 2] = "S";
            CheatTable[25, 3] = "S";
            CheatTable[25, 4] = "S";
            CheatTable[25, 5] = "S";
            CheatTable[25, 6] = "S";
            CheatTable[25, 7] = "S";
            CheatTable[25, 8] = "S";
            CheatTable[25, 9] = "S";
            //ten
            CheatTable[26, 0] = "P";
            // Row 26, pair of aces, reached through case 1 of the ace switch: split against every
            // dealer card.
            CheatTable[26, 1] = "P";
            CheatTable[26, 2] = "P";
            CheatTable[26, 3] = "P";
            CheatTable[26, 4] = "P";
            CheatTable[26, 5] = "P";
            CheatTable[26, 6] = "P";
            CheatTable[26, 7] = "P";
            CheatTable[26, 8] = "P";
            CheatTable[26, 9] = "P";
            #endregion
        }

        /**
        * 取得該牌局的建議
        * @param DealerValue
        * @param PlayerValue
        * @return String 
        */
        public String GetAdvice(int DealerValue, int[] PlayerValue)
        {
            // Every rejected input returns this empty string rather than throwing, and
            // AdviceTranslate turns it into an empty string too.
            String advice = "";
            //檢驗首張配牌是否在正常範圍1~10內
            if ((DealerValue < 1) || (DealerValue > 10))
            {
                // The value 1 is the ace, as the soft-hand step below shows by adding 10 for it;
                // 10 is the highest value accepted.
                return advice;
            }
            //檢驗玩家手牌陣列是否為空
            if ((PlayerValue == null) || (PlayerValue.Length < 2))
            {
                // A hand needs at least two values, and a null array is caught here before Length
                // is read or any index is used.
                return advice;
            }
            //檢驗排序是否正確
            if (PlayerValue[0] > PlayerValue[1])
            {
                // Only the first two values are compared. The pair and ace-first checks below
                // assume the smaller value comes first, so [6, 1] is rejected here while [1, 6]
                // reaches the ace row; OrderPlayerValue gives that order.
                return advice;
            }

            int dealerPositionInCheatTable = 0;
            // The -1 start means no row is chosen yet; the bounds check at the end turns a
            // leftover -1 into an empty result.
            int playerPositionInCheatTable = -1;

            //依照Dealer首張牌去CHEAT Table對照欄位
            switch (DealerValue)
            {
                // Dealer 2 through 10 map to columns 0 through 8, and the ace (1) maps to the last
                // column, 9.
                case 2:
                    dealerPositionInCheatTable = 0;
                    break;
                case 3:
                    dealerPositionInCheatTable = 1;
                    break;
                case 4:
                    dealerPositionInCheatTable = 2;
                    break;
                case 5:
                    dealerPositionInCheatTable = 3;
                    break;
                case 6:
                    dealerPositionInCheatTable = 4;
                    break;
                case 7:
                    dealerPositionInCheatTable = 5;
                    break;
                case 8:
                    dealerPositionInCheatTable = 6;
                    break;
                case 9:
                    dealerPositionInCheatTable = 7;
                    break;
                case 10:
                    dealerPositionInCheatTable = 8;
                    break;
                case 1:
                    dealerPositionInCheatTable = 9;
                    break;
                default:
                    dealerPositionInCheatTable = -1;
                    break;
            }

            //依照玩家手牌點數去CHEAT Table對照列位
            //先檢驗是否為ASPlit嗎，PlayerValue裡面第一個一定要是傳1
            if ((PlayerValue.Length == 2) && (PlayerValue[0] == 1) && (PlayerValue[1] >= 1) && (PlayerValue[1] <= 8))
            {
                // Only a two-card hand of an ace and a 1 to 8 comes here. An ace with 9 or 10
                // fails the upper bound and is scored as a total below: [1, 9] sums to 10, plus 10
                // for the ace is 20, clamped to 17, so row 9 and "S".
                switch (PlayerValue[1])
                {  //AS Split 要記得放在第26列
                    // Ace with 2 through 8 map to rows 10 through 16 in order.
                    case 2:
                        playerPositionInCheatTable = 10; break;
                    case 3:
                        playerPositionInCheatTable = 11; break;
                    case 4:
                        playerPositionInCheatTable = 12; break;
                    case 5:
                        playerPositionInCheatTable = 13; break;
                    case 6:
                        playerPositionInCheatTable = 14; break;
                    case 7:
                        playerPositionInCheatTable = 15; break;
                    case 8:
                        playerPositionInCheatTable = 16; break;
                    case 1:
                        playerPositionInCheatTable = 26; break;
                    default:
                        playerPositionInCheatTable = -1; break;
                }
            }
            else if ((PlayerValue.Length == 2) && (PlayerValue[0] == 2) && (PlayerValue[1] == 2))
            { //檢驗兩張牌是否為二對，如果是跳到SPLIT
                // Pairs of 2s through 10s map to rows 17 through 25 in order. Each check needs
                // exactly two values, so a three-card hand never reads a pair row.
                playerPositionInCheatTable = 17;//對應位置SPlit列
            }
            else if ((PlayerValue.Length == 2) && (PlayerValue[0] == 3) && (PlayerValue[1] == 3))
            {
                playerPositionInCheatTable = 18;
            }
            else if ((PlayerValue.Length == 2) && (PlayerValue[0] == 4) && (PlayerValue[1] == 4))
            {
                playerPositionInCheatTable = 19;
            }
            else if ((PlayerValue.Length == 2) && (PlayerValue[0] == 5) && (PlayerValue[1] == 5))
            {
                playerPositionInCheatTable = 20;
            }
            else if ((PlayerValue.Length == 2) && (PlayerValue[0] == 6) && (PlayerValue[1] == 6))
            {
                playerPositionInCheatTable = 21;
            }
            else if ((PlayerValue.Length == 2) && (PlayerValue[0] == 7) && (PlayerValue[1] == 7))
            {
                playerPositionInCheatTable = 22;
            }
            else if ((PlayerValue.Length == 2) && (PlayerValue[0] == 8) && (PlayerValue[1] == 8))
            {
                playerPositionInCheatTable = 23;
            }
            else if ((PlayerValue.Length == 2) && (PlayerValue[0] == 9) && (PlayerValue[1] == 9))
            {
                playerPositionInCheatTable = 24;
            }
            else if ((PlayerValue.Length == 2) && (PlayerValue[0] == 10) && (PlayerValue[1] == 10))
            {
                playerPositionInCheatTable = 25;//對應到位置
            }
            else
            {
                //檢驗是否有軟式手牌，有點則＋10
                bool softHand = false;
                // Every hand not matched above comes here, including all hands of three or more
                // cards, whose soft totals use the total rows 0 to 9.
                int totalValue = 0; //計算目前手牌點數
                for (int i = 0; i < PlayerValue.Length; i++)
                { //算出手牌總點數與軟式手牌
                    if (PlayerValue[i] == 1)
                    {
                        // Only the presence of an ace is recorded, so several aces still add 10
                        // once.
                        softHand = true;
                    }
                    totalValue = totalValue + PlayerValue[i];
                }

                int tmp = 0;
                if (softHand)
                { //testing if palyervalue + 10 send the number to cheat table CHECK IF SOFT HAND
                    // One ace counts as 11 only while the hand stays at 21 or less: [1, 1, 5] is 7
                    // and becomes 17, while [1, 6, 9] is 16 and stays 16 because 26 is over 21.
                    tmp = totalValue + 10;
                    if (tmp <= 21)
                    { //handle the soft hand value
                        totalValue = tmp;
                    }
                }

                if (totalValue < 8)
                {   //防止最少小於8情況，小於8默認給8
                    // For example, [2, 3] totals 5 and is raised to 8, which is row 0.
                    totalValue = 8;
                }
                if (totalValue > 17)
                { //防止最大大於17的情況，大於17默認給17
                    // Any higher total uses row 9, including one above 21 such as [5, 9, 10] = 24.
                    totalValue = 17;
                }

                // After clamping, the row is the total minus 8, so 8 maps to row 0 and 17 maps to
                // row 9.
                switch (totalValue)
                {
                    case 8:
                        playerPositionInCheatTable = 0;
                        break;
                    case 9:
                        playerPositionInCheatTable = 1;
                        break;
                    case 10:
                        playerPositionInCheatTable = 2;
                        break;
                    case 11:
                        playerPositionInCheatTable = 3;
                        break;
                    case 12:
                        playerPositionInCheatTable = 4;
                        break;
                    case 13:
                        playerPositionInCheatTable = 5;
                        break;
                    case 14:
                        playerPositionInCheatTable = 6;
                        break;
                    case 15:
                        playerPositionInCheatTable = 7;
                        break;
                    case 16:
                        playerPositionInCheatTable = 8;
                        break;
                    case 17:
                        playerPositionInCheatTable = 9;
                        break;
                    default:
                        playerPositionInCheatTable = -1;
                        break;
                }
            }

            //檢驗dealerPositionInCheatTable & playerPositionInCheatTable有效區域是否吻合實際陣列
            if ((dealerPositionInCheatTable < 0) || (dealerPositionInCheatTable > 9))
            {
                return advice;
            }
            if ((playerPositionInCheatTable < 0) || (playerPositionInCheatTable > 26))
            {
                return advice;
            }

            // Both indexes are bounds-checked above, so this read stays inside the 27-by-10 table.
            // Example: dealer 6 gives column 4 and [1, 6] gives row 14, returning "D".
            return CheatTable[playerPositionInCheatTable, dealerPositionInCheatTable];
        }

        /**
        * P代表起始牌為對牌可進行spilt
        * H代表Hit
        * S代表Stand
        * D代表Double Down
        * DS代表 Double Down / Stand
        * @param Advice
        * @param isDoubleEnable
        * @return 
        */
        public String AdviceTranslate(String Advice, bool isDoubleEnable)
        {
            // Maps a table code to a display word. "D" becomes Double only when isDoubleEnable is
            // true and Hit otherwise, and "DS" becomes Double or Stand the same way. Any other
            // string, including the empty string from a rejected GetAdvice call, gives an empty
            // result.
            String translated = "";
            switch (Advice)
            {
                case "H":
                    translated = "Hit";
                    break;
                case "S":
                    translated = "Stand";
                    break;
                case "D":
                    if (isDoubleEnable)
                    {
                        translated = "Double";
                    }
                    else
                    {
                        translated = "Hit";
                    }
                    break;
                case "DS":
                    if (isDoubleEnable)
                    {
                        translated = "Double";
                    }
                    else
                    {
                        translated = "Stand";
                    }
                    break;
                case "P":
                    translated = "Split";
                    break;
                default:
                    translated = "";
                    break;
            }

            return translated;
        }

        /**
         * 讓陣列值排序好
         * @param PlayerValue
         * @return 
         */
        public int[] OrderPlayerValue(int[] PlayerValue)
        {
            // Returns a new array of the same values in ascending order, copied through a List and
            // sorted with List.Sort, so the caller's array is left unchanged; [10, 1] becomes [1,
            // 10]. An empty array gives an empty array, and a null argument throws
            // NullReferenceException when Length is read.
            int[] temp = new int[PlayerValue.Length];
            List<int> list = new List<int>();
            for (int i = 0; i < PlayerValue.Length; i++)
            {
                list.Add(PlayerValue[i]);
            }
            list.Sort(); //陣列重新排列
            for (int i = 0; i < list.Count; i++)
            {
                temp[i] = list[i];
            }
            return temp;
        }
    }
}
