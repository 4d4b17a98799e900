/*
 * Lists every way to pick combinationSize distinct indices from 0..listSize-1, in ascending
 * lexicographic order. The constructor loads the first combination. Each read of
 * GetNextCombination moves one shared array forward in place, and HasMore says whether another
 * step remains.
 */
namespace Cymeto.KnowledgeBlocks
{
    public class CombinationGenerator
    {
        private int _listSize;
        private int _combinationSize;
        /// <summary>
        /// Always strictly ascending. Both getters return this same array, so a caller that keeps
        /// it sees later steps.
        /// </summary>
        private int[] combination;
        private bool _hasMore;

        public int[] GetCombination
        {
            get
            {
                return combination;
            }
        }

        /// <summary>
        /// Reading this property changes the state, so each read gives a different combination.
        /// Check HasMore first.
        /// </summary>
        public int[] GetNextCombination
        {
            get
            {
                GenerateNext();
                return combination;
            }
        }

        public bool HasMore
        {
            get
            {
                return _hasMore;
            }
        }

        public CombinationGenerator(int listSize, int combinationSize)
        {
            _listSize = listSize;
            _combinationSize = combinationSize;
            combination = new int[_combinationSize];

            // initialize with lowest lexicographic combination
            for (int i = 0; i < combination.Length; i++)
            {
                combination[i] = i;
            }
            // Choosing all items gives exactly one combination, so nothing follows the first.
            if (combinationSize == listSize)
            {
                _hasMore = false;
            }
            else
            {
                _hasMore = true;
            }
        }

        private void GenerateNext()
        {
            bool cFinishedTest = false;
            bool cFoundOneThatCannotIncrement = false;
            int index = _combinationSize - 1;
            while (!cFinishedTest)
            {
                // Position index can hold at most listSize - combinationSize + index, leaving room
                // for larger values on its right. For listSize 5, size 3: [0,3,4] is capped at
                // positions 2 and 1, so position 0 becomes 1, the rest refill as 2,3, giving
                // [1,2,3].
                if (combination[index] < _listSize - _combinationSize + index)
                {
                    combination[index]++;
                    // Positions to the right are reset to consecutive values only when they were
                    // found capped.
                    if (cFoundOneThatCannotIncrement)
                    {
                        int temp = combination[index] + 1;
                        for (int j = index + 1; j < combination.Length; j++)
                        {
                            combination[j] = temp;
                            temp++;
                            cFinishedTest = true;
                        }
                    }
                    cFinishedTest = true;
                }
                else
                {
                    index--;
                    cFoundOneThatCannotIncrement = true;
                }
                if (index == -1)
                {
                    cFinishedTest = true;
                }
            }
            // Only the last combination has a first element equal to listSize - combinationSize,
            // e.g. [2,3] for listSize 4, size 2.
            if (combination[0] < _listSize - _combinationSize)
            {
                _hasMore = true;
            }
            else
            {
                _hasMore = false;
            }
        }

        public void PrintCombination()
        {
            for (int i = 0; i < combination.Length; i++)
            {
            }
        }
    }
}
