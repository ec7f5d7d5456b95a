using UnityEngine;

/// <summary>
/// Accumulates one level's score from slices, combos, bonus catches and moves left. Percentages are
/// fractions of the play area from 0 to 1.
/// </summary>
public class NewScoreKeeper
{
    public NewScoreKeeper(bool isNinjaMode, int targetSlashCount, float targetPercentage)
    {
        _isNinjaMode = isNinjaMode;
        _targetSlashCount = targetSlashCount;
        _targetPercentage = targetPercentage;
    }
    
    /// <summary>
    /// NewScore is a struct, so this returns a copy. Changing it does not change the keeper.
    /// </summary>
    public NewScore score
    {
        get
        {
            return _score;
        }
    }

    /// <summary>
    /// Example with target 0.3, a 0.1 cut leaving 0.9, normal mode: slice counts 7 and 6 average to
    /// 6.5, factor sqrt(16.5/19) is about 0.93, giving 1664 points.
    /// </summary>
    public void AddSliceScore(float remainingPercentage, float lastCutPercent, int combo)
    {
        const float kMinCutForScore    = 0.0025f;

        // Cuts under 0.25% earn nothing, not even combo points. This also keeps the divisions
        // below off zero and negative cuts.
        if (lastCutPercent < kMinCutForScore) return;

        float sliceCountCurrent = (1.0f - _targetPercentage) / lastCutPercent;  // slicecount if there was no score for the current slice
        float sliceCountNew     = (remainingPercentage - _targetPercentage) / lastCutPercent;  // slicecount with score for this slice
        // Once the remaining area passes the target, only the first estimate counts, at half
        // weight.
        if (sliceCountNew < 0) sliceCountNew = 0;

        float sliceCount = (sliceCountCurrent + sliceCountNew) / 2.0f;

        // Now we calculate the score
        if (sliceCount <= 0) return;

        float baseSlicePoints = 12500;

        float minSliceCount;
        float maxSliceCount;

        int lineOfDeathOffset = 0;
        if (_isNinjaMode)
        {
            minSliceCount   = 1.0f;
            // Ninja mode uses a minimum of 1 and a maximum of 10 slices. lineOfDeathOffset is
            // always 0 here.
            maxSliceCount   = (lineOfDeathOffset + 20.0f) * 0.5f;
        }
        else
        {
            minSliceCount   = 3.0f;
            maxSliceCount   = 20.0f + lineOfDeathOffset;
        }

        int newSliceScore = 0;
        // At or above the maximum slice count no slice score is given, but combo base points still
        // follow. A target of 1 is excluded because the cut share divides by 1 - target.
        if (maxSliceCount > 1 && sliceCount < maxSliceCount && _targetPercentage < 1.0f && _targetPercentage >= 0.0f)
        {
            var excessSliceCount = Mathf.Max(0.0f, sliceCount - minSliceCount);  // slicecounts below the minimum are penalized
            // Since excessSliceCount is at least 0, factorRaw runs from max/(max-1) down toward 0 as
            // the count nears the maximum.
            var factorRaw    = (maxSliceCount - excessSliceCount) / (maxSliceCount - 1);

            if (factorRaw >= 0.0f)
            {
                var factor       = Mathf.Sqrt(factorRaw);
                newSliceScore   = (int) (baseSlicePoints * factor * (lastCutPercent / (1.0f - _targetPercentage)));

                newSliceScore = newSliceScore > 0 ? newSliceScore : 0;
                _score.sliceScore += newSliceScore;
            }
        }

        if (combo > 0)
        {
            if (newSliceScore > 0)
            {
                // Each combo step adds 10% of this slice's score. Example: combo 3 on 1664 adds
                // 499.
                _score.comboExtraSliceScore += (int) (newSliceScore * (POINT_MULTIPLIER_COMBO_EXTRA_SCORE_PERCENTAGE * combo ));
            }

            // Adds 5 points per 0.25% cut per combo step. Example: a 0.1 cut at combo 2 gives
            // about 400, truncated to int.
            _score.comboBaseScore       += (int) ((lastCutPercent / kMinCutForScore) * combo * POINT_MULTIPLIER_COMBO_BASE_SCORE);
        }

        // Extra Score: Percentage Points
        if (remainingPercentage < _targetPercentage)
        {
            //remainingPercentage is updated only on cut end
            if (remainingPercentage < 0 || _targetPercentage < 0 || _targetPercentage > 1 || remainingPercentage > _targetPercentage)
            {
                return;
            }
            // This is overwritten, not added. The full 12500 applies once remaining is at or below
            // half the target. Example: target 0.3, remaining 0.2 gives 8333.
            float halfTarget = _targetPercentage * 0.5f;
            float overAmount = _targetPercentage - remainingPercentage;
            _score.extraPercentageScore = remainingPercentage <= halfTarget ? (int) baseSlicePoints : (int) (baseSlicePoints * (overAmount / halfTarget));
        }
    }

    public void AddBonusCaughtScore()
    {
        int bonusScore = 1000;
        // Each catch adds a flat 1000.
        _score.bonusCatchScore += bonusScore;
    }

    public void AddNinjaScoreFromExtraMoves(int totalMoves, int movesLeft)
    {
        // Example: 3 of 20 moves left gives 1500. totalMoves must not be 0. The value is
        // overwritten on each call.
        _score.extraMoveScore = (int)((kMaxTargetCountExtraScore * movesLeft) / totalMoves);
    }
    
    /// <summary>
    /// Clears every score part. The mode and targets from the constructor are kept.
    /// </summary>
    public void Reset()
    {
        _score = new NewScore();
    }
    

    // Instance variables

    public struct NewScore
    {
        // local (calculated) score
        public int  sliceScore;                 // Sum of score points for all slices.
        public int  comboExtraSliceScore;       // Extra points received for slices when you have a slice combo.
        public int  comboBaseScore;             // Score points received for each slice percentage during a combo.
        public int  bonusCatchScore;            // Score points received if you catch a bonus.
        public int  extraPercentageScore;       // Score points received for excessive cut percentage.
        public int  extraMoveScore;             // Ninja only

        // calculated overall score
        public int  totalScore
        {
            get
            {
                return sliceScore + comboBaseScore + comboExtraSliceScore + bonusCatchScore + extraPercentageScore + extraMoveScore;
            }
        }
    }

    NewScore _score = new NewScore();
    
    /// <summary>
    /// These are read on every AddSliceScore call, so changing the target mid-level alters later
    /// slice and percentage scores.
    /// </summary>
    public bool _isNinjaMode;
    public int _targetSlashCount;
    public float _targetPercentage;
    
    private const float  POINT_MULTIPLIER_COMBO_EXTRA_SCORE_PERCENTAGE    = 0.1f;
    private const int    POINT_MULTIPLIER_COMBO_BASE_SCORE                = 5;

    private const float  kMaxTargetCountExtraScore                  = 10000f;
}
