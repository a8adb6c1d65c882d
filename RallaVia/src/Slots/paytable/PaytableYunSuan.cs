/*
 * Scores a set of reel symbols against the shared paytable held in MobanData. A caller fills the
 * public value list, or passes a symbol list to IsCanContain, then asks for the first paytable row
 * that matches. IsContain and IsCanContain match symbols regardless of order, while IsContainFive
 * matches position by position. Every search walks rows from the top and stops at the first hit,
 * so row order decides which line pays. Payouts come either from trailing numbers in the matched
 * row or from the award-table row with the same index, picked by bet amount.
 */
using System.Collections.Generic;
using RallaVia;
namespace Slots.paytable
{
    class PaytableYunSuan
    {
        // 这里有两个全局变量
        private List<int[]> paytable = new List<int[]>();

        private List<int[]> awardTable = new List<int[]>();

        /// <summary>
        /// Holds the symbols currently being scored. It starts empty and this class only reads it,
        /// so callers must fill it before any IsContain, IsContainFive, GetMatching or
        /// AssginValueCishu call, and must refresh it between evaluations.
        /// </summary>
        public List<int> value = new List<int>();

        /// <summary>
        /// Keeps the same list objects that MobanData holds rather than copies. Tables loaded into
        /// those lists before or after construction are therefore seen here, but assigning a new
        /// list to MobanData.Paytable later would not reach this instance.
        /// </summary>
        public PaytableYunSuan()
        {
            paytable = MobanData.Paytable;
            awardTable = MobanData.AwardTabel;
        }


        /// <summary>
        /// 判断number是否包含在list中，如果存在返回true，否则返回false
        /// </summary>
        /// <param name="number"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        private bool isContain(int number, IList<int> list)
        {
            // Linear scan; an empty list gives false.
            for (int i = 0; i < list.Count; i++)
            {
                if (number == list[i])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 判断是否全部包含value
        /// 如果是返回true, 否则返回false
        /// </summary>
        /// <param name="bipaizhi"></param>
        /// <returns></returns>
        public bool IsContain(int[] bipaizhi)
        {
            // Performs a greedy multiset match: each value entry claims the first unclaimed row
            // position holding the same symbol, skipping the row's last element, which holds the
            // payout. Example: value [3,3,5,7,8] against row [3,5,3,x] claims positions 0, 2 and
            // 1, so matchCount is 3, equal to length minus one, and the row matches. Extra value
            // entries are ignored and order does not matter.
            int matchCount = 0;
            List<int> matchedIndexes = new List<int>();
            for (int i = 0; i < value.Count; i++)
            {
                for (int j = 0; j < bipaizhi.Length - 1; j++)
                {
                    if (!isContain(j, matchedIndexes) && value[i] == bipaizhi[j])
                    {
                        matchedIndexes.Add(j);
                        matchCount++;
                        break;
                    }
                }
            }
            // A row holding only its payout element needs zero matches, so it matches any value,
            // including an empty one.
            if (matchCount == bipaizhi.Length - 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 在所有的匹配牌型中获得5个元素的匹配值
        /// </summary>
        /// <returns></returns>
        public int GetMatching(int note)
        {
            // Returns the award of the first matching row, so a row listed earlier wins even if a
            // later row would pay more; no match gives 0.
            for (int i = 0; i < paytable.Count; i++)
            {
                if (IsContain(paytable[i]))
                {
                    return getAwardValue(i, note);
                    
                }
            }
            return 0;
        }

        /// <summary>
        /// 得到赢奖的数目
        /// </summary>
        /// <param name="number"></param>
        /// <param name="note"></param>
        /// <returns></returns>
        public int getAwardValue(int number, int note)
        {
            // Maps the bet amount to an award column: 100 to 0, 200 to 1, 300 to 2, 500 to 3, 1000
            // to 4 and 1500 to 5. Any other amount returns 0 without touching the table. Otherwise
            // number must be a valid award row index and that row must have the chosen column, or
            // the indexer throws.
            switch (note)
            {
                case 100:
                    {
                        return awardTable[number][0];
                    }
                case 200:
                    {
                        return awardTable[number][1];                      
                    }
                case 300:
                    {
                        return awardTable[number][2];
                    }
                case 500:
                    {
                        return awardTable[number][3];                       
                    }
                case 1000:
                    {
                        return awardTable[number][4];                      
                    }
                case 1500:
                    {
                        return awardTable[number][5];                        
                    }
            }
            return 0;
        }

        /// <summary>
        /// 获得倍数
        /// </summary>
        /// <returns></returns>
        public int GetMatchingAward()
        {
            for (int i = 0; i < paytable.Count; i++)
            {
                if (IsContain(paytable[i]))
                {
                    // Returns the row's last element, the one IsContain skips, as the multiplier.
                    return paytable[i][paytable[i].Length - 1];
                }
            }
            return 0;
        }


        /// <summary>
        /// 判断牌中是否有万能牌 
        /// </summary>
        /// <returns></returns>
        public List<int> IsCanContain(List<int> sourceNumber, int note)
        {
            // 99 marks a wild symbol here. Wilds are counted first, so a row can also pass when
            // the number of matches equals the number of non-wild symbols.
            int wildCount = 0;
            for (int z = 0; z < sourceNumber.Count; z++)
            {
                if (sourceNumber[z] == 99)
                {
                    wildCount++;
                }
            }
            List<int> numberList = new List<int>();
            int matchCount = 0;
            List<int> matchedIndexes = new List<int>();
            //轮询
            for (int i = 0; i < paytable.Count; i++)
            {
                //每次不相同则还原为0
                matchCount = 0;
                // Resets match state for each row, so claims from a failed row do not carry over
                // into the next.
                matchedIndexes.Clear();
                for (int j = 0; j < sourceNumber.Count; j++)
                {
                    for (int k = 0; k < paytable[i].Length - 1; k++)
                    {
                        if (!isContain(k, matchedIndexes) && sourceNumber[j] == paytable[i][k])
                        {
                            matchedIndexes.Add(k);
                            matchCount++;
                            // Records the source index j, not the symbol, so the result tells the
                            // caller which positions formed the win.
                            numberList.Add(j);
                            break;
                        }
                    }
                }
                // A row passes when all its symbol positions were filled, or when matchCount
                // equals the non-wild count. Example: source [4,4,99] against row [4,4,4,x] fills
                // positions 0 and 1; the count of 2 equals 3 minus 1 wild, so the method returns
                // [0,1]. An empty source with no wilds passes the first row with an empty list.
                if (matchCount == paytable[i].Length - 1 || matchCount == sourceNumber.Count - wildCount)
                {
                    // A row that matches but pays nothing for this bet still ends the search,
                    // returning an empty list instead of trying later rows.
                    if (getAwardValue(i, note) == 0)
                    {
                        numberList.Clear();
                    }
                    return numberList;
                }
                else
                {
                    numberList.Clear();
                }
            }
            // Empty when no row passed.
            return numberList;
        }

        /// <summary>
        /// 五个元素的赔率匹配
        /// </summary>
        /// <returns></returns>
        public int GetMatchingFive()
        {
            for (int i = 0; i < paytable.Count; i++)
            {
                // Uses the same first-match rule as GetMatching, but returns the row's
                // second-to-last element.
                if (IsContainFive(paytable[i]))
                {
                    return paytable[i][paytable[i].Length - 2];
                }
            }
            return 0;
        }

        /// <summary>
        /// 判断是否全部包含value，被GetMatchingFive方法调用
        /// </summary>
        /// <param name="pipaizhi"></param>
        /// <returns></returns>
        public bool IsContainFive(int[] pipaizhi)
        {
            // Compares position by position over all but the row's last two elements, which hold
            // the two payout numbers; a value entry of 9 matches any symbol. value needs at least
            // Length minus 2 entries or the indexer throws. Example: value [1,9,3] fits row
            // [1,2,3,a,b].
            for (int i = 0; i < pipaizhi.Length - 2; i++)
            {
                if (pipaizhi[i] != value[i] && value[i] != 9)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 获得正倍数
        /// </summary>
        /// <returns></returns>
        public int GetMatchingAwardFive()
        {
            
            for (int i = 0; i < paytable.Count; i++)
            {
                if (IsContainFive(paytable[i]))
                {
                    // Returns the last element, which pairs with the second-to-last element
                    // GetMatchingFive returns from the same row.
                    return paytable[i][paytable[i].Length - 1];
                }
            }
            return 0;
        }


        /// <summary>
        /// 统计type在value中出现的次数
        /// </summary>
        /// <returns></returns>
        public int AssginValueCishu(int type)
        {
            // Counts entries exactly equal to type; gives 0 when value is empty.
            int count = 0;
            for (int i = 0; i < value.Count; i++)
            {
                if (value[i] == type)
                {
                    count++;
                }
            }
            return count;
        }


    }
}
