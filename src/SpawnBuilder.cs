/*
 * Builds and previews a grid level. Each public flag set to true runs one action on the next
 * Update and clears itself: create spawns one spawners[0] at the builder, generate fills
 * levelArray, checkSideCells tests the cell at row 0, column 2, and spawnn places a spawner for
 * every cell. Generate grows a square grid of 0s and 1s out from the centre, and CreateByArray
 * maps cells to world points 25 units apart. Every spawned object is destroyed four seconds later.
 */
using UnityEngine;

public class SpawnBuilder : MonoBehaviour
{
    public int arraySide = 15;
    public int numberOfRooms = 50;
    public GameObject[] spawners;
    public int[,] levelArray;
    public bool create;
    public bool generate;
    public bool checkSideCells;
    public bool spawnn;
    private bool sideCells;
    private int sideCls;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(create)
        {
            create = false;
            Create(0, transform.position);
        }

        if(generate)
        {
            generate = false;
            levelArray = Generate(arraySide, numberOfRooms);
        }

        if(checkSideCells)
        {
            checkSideCells = false;
            sideCells = CheckSideCells(levelArray, 0, 2, 1, true);
            sideCls = CheckSideCellsInt(levelArray, 0, 2, 1, true);
        }

        if(spawnn)
        {
            spawnn = false;
            // Empty cells (0) get spawners[0] and room cells (1) get spawners[1], so this needs a
            // generated levelArray and at least two prefabs.
            CreateByArray(levelArray, 0, 0, 25f);
            CreateByArray(levelArray, 1, 1, 25f);
        }
    }

    private void CreateByArray(int[,] array, int valueIndex, int spawnersIndex, float step)
    {
        for (int i = 0; i < array.GetLength(0); i++)
        {
            // Both loops run to GetLength(0), which fits the square arrays that Generate makes.
            for (int j = 0; j < array.GetLength(0); j++)
            {
                // Column j moves along +x and row i along -z, offset so the centre cell sits at
                // the builder: for a 15-wide grid with step 25, cell (0,0) lands at (-175, 0,
                // 174.9) relative and cell (7,7) at (0, 0, -0.1).
                if (array[i, j] == valueIndex) Create(spawnersIndex, new Vector3(j * step, 0, -i * step) + (transform.position - new Vector3(array.GetLength(1) / 2 * step, 0, (-(array.GetLength(0) / 2) * step) + 0.1f)));
            }
        }
    }

    private void Create(int spawnersIndex, Vector3 position)
    {
        GameObject spawnRotator = Instantiate(spawners[spawnersIndex], position, Quaternion.LookRotation(transform.forward));

        Destroy(spawnRotator, 4);
    }

    private int[,] Generate(int arrSide, int numOfRooms)
    {
        // 1 marks a room; 0 is the default value of a new int array.
        int gValue = 1;

        if(arrSide <= 0)
        {
            Debug.LogWarning("arrSide is <= ZERO");
            // A side of zero or less returns a one-cell empty grid.
            return new int[1, 1];
        }

        int[,] array = new int[arrSide, arrSide];
        int roomCount = 1;
        // Growth starts from one room in the centre cell, so roomCount starts at 1.
        array[arrSide / 2, arrSide / 2] = gValue;
        int errorCount = 0;
        int missCount = 0;

        while (roomCount < numOfRooms)
        {
            int index0 = Random.Range(0, array.GetLength(0));
            int index1 = Random.Range(0, array.GetLength(1));

            // Since the last room, errorCount counts picks that pass the neighbour test but land on
            // a filled cell, and missCount every pick, so no free cell fitting the rule ends the
            // loop too. After 66 of the first or 66 a cell of the second, the partial array is
            // returned.
            if (errorCount >= 66 || missCount >= 66 * array.Length)
            {
                Debug.LogWarning("Generation stopped!");
                return array;
            }
            missCount++;

            // First phase: while roomCount is at most 80% of the target, a cell is taken when
            // exactly one of its four orthogonal neighbours is a room, which grows thin branches.
            // With 50 rooms this phase fills up to 41, and the second phase adds the last 9.
            if (roomCount <= numOfRooms * 0.8)
            {
                if (CheckSideCellsInt(array, index0, index1, gValue, false) == 1)
                {
                    if (array[index0, index1] != gValue)
                    {
                        array[index0, index1] = gValue;
                        roomCount += 1;
                        errorCount = 0;
                        missCount = 0;
                    }
                    else
                    {
                        errorCount++;
                    }
                }
            }
            else
            {
                // Second phase: the cell needs exactly two room neighbours among all eight and
                // exactly two among the four orthogonal ones. Both must then be orthogonal and no
                // diagonal cell may be a room, so the new cell joins or bends existing corridors.
                if (CheckSideCellsInt(array, index0, index1, gValue, true) == 2 && CheckSideCellsInt(array, index0, index1, gValue, false) == 2)
                {
                    if (array[index0, index1] != gValue)
                    {
                        array[index0, index1] = gValue;
                        roomCount += 1;
                        errorCount = 0;
                        missCount = 0;
                    }
                    else
                    {
                        errorCount++;
                    }
                }
            }
        }

        // Reached only when numOfRooms rooms were placed; otherwise the limit check returns early.
        return array;
    }

    /// <summary>
    /// Tests bounds by reading the cell and catching IndexOutOfRangeException, so negative and
    /// too-large indices both give false and edge cells simply count fewer neighbours.
    /// </summary>
    private bool isCellBe(int[,] array, int index0, int index1)
    {
        try
        {
            _ = array[index0, index1];
        }
        catch (System.IndexOutOfRangeException)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true if any of the four orthogonal neighbours, or all eight with needDiagonals,
    /// holds wantedValue; an out-of-range centre logs a warning and gives false.
    /// </summary>
    private bool CheckSideCells(int[,] array, int index0, int index1, int wantedValue, bool needDiagonals = false)
    {
        if (index0 < 0 || index0 >= array.GetLength(0) || index1 < 0 || index1 >= array.GetLength(1))
        {
            Debug.LogWarning("Index out of range!");
            return false;
        }

        int checkCount;
        if (needDiagonals) checkCount = 8;
        else checkCount = 4;

        int countOfSearchedValues = 0;
        int ind0 = 0;
        int ind1 = 0;

        // Cases 0 to 3 are the row above, the column to the right, the row below and the column to
        // the left; 4 to 7 are the diagonals, so a count of 4 covers only the orthogonal ones.
        for(int i = 0; i < checkCount; i++)
        {
            switch(i)
            {
                case 0:
                    ind0 = index0 - 1;
                    ind1 = index1;
                    break;
                case 1:
                    ind0 = index0;
                    ind1 = index1 + 1;
                    break;
                case 2:
                    ind0 = index0 + 1;
                    ind1 = index1;
                    break;
                case 3:
                    ind0 = index0;
                    ind1 = index1 - 1;
                    break;
                case 4:
                    ind0 = index0 - 1;
                    ind1 = index1 - 1;
                    break;
                case 5:
                    ind0 = index0 - 1;
                    ind1 = index1 + 1;
                    break;
                case 6:
                    ind0 = index0 + 1;
                    ind1 = index1 + 1;
                    break;
                case 7:
                    ind0 = index0 + 1;
                    ind1 = index1 - 1;
                    break;
            }

            if (isCellBe(array, ind0, ind1) && wantedValue == array[ind0, ind1]) countOfSearchedValues++;
        }

        return countOfSearchedValues > 0;
    }

    /// <summary>
    /// Same walk as CheckSideCells, but returns the number of matches, 0 to 4 or 0 to 8; an
    /// out-of-range centre gives 0.
    /// </summary>
    private int CheckSideCellsInt(int[,] array, int index0, int index1, int wantedValue, bool needDiagonals = false)
    {
        if (index0 < 0 || index0 >= array.GetLength(0) || index1 < 0 || index1 >= array.GetLength(1))
        {
            Debug.LogWarning("Index out of range!");
            return 0;
        }

        int checkCount;
        if (needDiagonals) checkCount = 8;
        else checkCount = 4;

        int countOfSearchedValues = 0;
        int ind0 = 0;
        int ind1 = 0;

        for (int i = 0; i < checkCount; i++)
        {
            switch (i)
            {
                case 0:
                    ind0 = index0 - 1;
                    ind1 = index1;
                    break;
                case 1:
                    ind0 = index0;
                    ind1 = index1 + 1;
                    break;
                case 2:
                    ind0 = index0 + 1;
                    ind1 = index1;
                    break;
                case 3:
                    ind0 = index0;
                    ind1 = index1 - 1;
                    break;
                case 4:
                    ind0 = index0 - 1;
                    ind1 = index1 - 1;
                    break;
                case 5:
                    ind0 = index0 - 1;
                    ind1 = index1 + 1;
                    break;
                case 6:
                    ind0 = index0 + 1;
                    ind1 = index1 + 1;
                    break;
                case 7:
                    ind0 = index0 + 1;
                    ind1 = index1 - 1;
                    break;
            }

            if (isCellBe(array, ind0, ind1) && wantedValue == array[ind0, ind1]) countOfSearchedValues++;
        }

        return countOfSearchedValues;
    }
}
