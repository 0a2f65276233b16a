/*
 * Immutable progress report holding a step name, the total step count and the current step, all
 * set once in the constructor.
 */
namespace MileZa.Shared.Synchronization
{
	public class SynchronizationEventArgs
	{        
		public string StepName { get; }
		public int StepCount { get; }
		public int CurrentStep { get; }
		public SynchronizationEventArgs(string stepName, int stepCount, int currentStep)
		{
			StepName = stepName;
			StepCount = stepCount;
			CurrentStep = currentStep;
		}
	}
}
