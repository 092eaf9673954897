/*
 * Combines several progress reporters into one. Each sub-progress stores its own fraction. On
 * every report, the aggregator pushes the mean of all registered sub-progress values, with the
 * given operation, to the main progress. Sub-progresses are registered when created, so creating
 * more later lowers the reported mean.
 */
namespace FendaVia.Renrivan;

public class ProgressAggregator
{
    private readonly IProgress mainProgress;

    private readonly List<SubProgress> subProgressList;

    public ProgressAggregator(IProgress mainProgress)
    {
        ValidationHelper.IsNotNull(mainProgress, nameof(mainProgress));

        this.mainProgress = mainProgress;
        this.subProgressList = new List<SubProgress>();
    }

    public IProgress CreateSubProgress()
    {
        return this.CreateSubProgress(1)[0];
    }
    
    public IReadOnlyList<IProgress> CreateSubProgress(int count)
    {
        ValidationHelper.IsGreaterThan(count, 0);

        var subProgressArray = new SubProgress[count];
        for (var i = 0; i < count; i++)
        {
            subProgressArray[i] = new SubProgress(this);
            this.subProgressList.Add(subProgressArray[i]);
        }

        // Publishes the new mean immediately. For example, two sub-progresses at 1.0 plus two new
        // ones at 0 drop the total to 0.5. No operation text is passed.
        this.Report(null);
        return subProgressArray;
    }

    private void Report(string operation)
    {
        // This divides the sum by the count. The list is never empty here, because Report runs
        // only after at least one sub-progress has been added.
        decimal totalValue = this.subProgressList.Select(o => o.Value).Aggregate((current, next) => current + next) / this.subProgressList.Count;
        this.mainProgress.Report(totalValue, operation);
    }

    private class SubProgress : IProgress
    {
        private readonly ProgressAggregator progressAggregator;

        private decimal value;

        public SubProgress(ProgressAggregator progressAggregator)
        {
            ValidationHelper.IsNotNull(progressAggregator, nameof(progressAggregator));
            this.progressAggregator = progressAggregator;
        }

        internal decimal Value
        {
            get { return this.value; }
        }

        public void Report(decimal? value, string operation)
        {
            ValidationHelper.IsBetween(value, 0.0M, 1.0M);

            if (value != null)
            {
                this.value = value.Value;
            }

            // The aggregator is notified even when value is null, so operation-only updates also
            // reach the main progress.
            this.progressAggregator.Report(operation);
        }
    }
}
