using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// The order the tasks of a project must be scheduled in, and the circular dependencies that prevent one.
	/// </summary>
	/// <remarks>
	/// A task without subtasks is one node; a summary task is two: its start (which its predecessors drive, and which drives its
	/// subtasks) and its finish (which its subtasks drive, and which drives its successors). A dependency links the node of its
	/// predecessor (the finish of a summary) to the node of its successor (the start of a summary).
	/// </remarks>
	internal static class TaskDependencyGraph
	{
		#region Node struct

		/// <summary>
		/// A node of the graph: a task, or the start or the finish of a summary task.
		/// </summary>
		internal struct Node : IEquatable<Node>
		{
			internal readonly ProjectTask Task;
			internal readonly bool IsSummaryFinish;

			internal Node(ProjectTask task, bool isSummaryFinish)
			{
				this.Task = task;
				this.IsSummaryFinish = isSummaryFinish;
			}

			public bool Equals(Node other)
			{
				return this.Task == other.Task && this.IsSummaryFinish == other.IsSummaryFinish;
			}

			public override bool Equals(object obj)
			{
				return obj is Node && this.Equals((Node)obj);
			}

			public override int GetHashCode()
			{
				return this.Task.GetHashCode() ^ (this.IsSummaryFinish ? 1 : 0);
			}
		}

		#endregion // Node struct

		#region TopologicalSort

		/// <summary>
		/// Returns the nodes of the tasks in an order where each node comes after all the nodes it depends on; when the dependencies
		/// form a cycle, returns null and gives the tasks and dependencies of a cycle.
		/// </summary>
		/// <param name="task">A task of the graph.</param>
		/// <param name="useWholeProject">True for all the tasks of the task's project (from its root), false for the task and its subtasks.</param>
		/// <param name="skipInactiveTasks">True to leave out the dependencies of inactive tasks.</param>
		/// <param name="additionalDependency">A dependency to count as if it were added (null: none).</param>
		/// <param name="ignoredDependency">A dependency to leave out (null: none).</param>
		/// <param name="tasksInCycle">The tasks of a cycle, null when there is none.</param>
		/// <param name="dependenciesInCycle">The dependencies of a cycle, null when there is none.</param>
		internal static IList<Node> TopologicalSort(ProjectTask task, bool useWholeProject, bool skipInactiveTasks,
			ProjectTaskDependency additionalDependency, ProjectTaskDependency ignoredDependency,
			out ReadOnlyCollection<ProjectTask> tasksInCycle, out ReadOnlyCollection<ProjectTaskDependency> dependenciesInCycle)
		{
			tasksInCycle = null;
			dependenciesInCycle = null;

			ProjectTask top = task;

			if (useWholeProject)
			{
				while (top.Parent != null)
					top = top.Parent;
			}

			List<ProjectTask> tasks = top.GetDescendantsAndSelf().ToList();
			HashSet<ProjectTask> taskSet = new HashSet<ProjectTask>(tasks);

			// the edges (with the dependency they stand for, null for the outline) leaving each node
			Dictionary<Node, List<KeyValuePair<Node, ProjectTaskDependency>>> edges = new Dictionary<Node, List<KeyValuePair<Node, ProjectTaskDependency>>>();
			Dictionary<Node, int> inDegrees = new Dictionary<Node, int>();
			List<Node> nodes = new List<Node>();

			foreach (ProjectTask t in tasks)
			{
				nodes.Add(new Node(t, false));

				if (t.HasTasks)
					nodes.Add(new Node(t, true));
			}

			foreach (Node node in nodes)
			{
				edges[node] = new List<KeyValuePair<Node, ProjectTaskDependency>>();
				inDegrees[node] = 0;
			}

			Action<Node, Node, ProjectTaskDependency> addEdge = (from, to, dependency) =>
			{
				edges[from].Add(new KeyValuePair<Node, ProjectTaskDependency>(to, dependency));
				inDegrees[to]++;
			};

			// the outline: the start of a summary drives its subtasks, which drive its finish
			foreach (ProjectTask t in tasks)
			{
				if (!t.HasTasks)
					continue;

				foreach (ProjectTask child in t.Tasks)
				{
					if (!taskSet.Contains(child))
						continue;

					addEdge(new Node(t, false), new Node(child, false), null);
					addEdge(GetOutNode(child), new Node(t, true), null);
				}
			}

			// the dependencies
			List<ProjectTaskDependency> dependencies = new List<ProjectTaskDependency>();

			foreach (ProjectTask t in tasks)
			{
				ProjectTaskDependencyCollection predecessors = t.GetDependenciesIfAllocated(true);

				if (predecessors != null)
					dependencies.AddRange(predecessors);
			}

			if (additionalDependency != null)
				dependencies.Add(additionalDependency);

			foreach (ProjectTaskDependency dependency in dependencies)
			{
				if (dependency == ignoredDependency || dependency.From == null || dependency.To == null)
					continue;

				if (!taskSet.Contains(dependency.From) || !taskSet.Contains(dependency.To))
					continue;

				if (skipInactiveTasks && (!dependency.From.IsActive || !dependency.To.IsActive))
					continue;

				addEdge(GetOutNode(dependency.From), new Node(dependency.To, false), dependency);
			}

			// Kahn's algorithm: take the nodes nothing (left) depends on, in outline order
			List<Node> result = new List<Node>(nodes.Count);
			Queue<Node> ready = new Queue<Node>(nodes.Where(n => inDegrees[n] == 0));

			while (ready.Count > 0)
			{
				Node node = ready.Dequeue();
				result.Add(node);

				foreach (KeyValuePair<Node, ProjectTaskDependency> edge in edges[node])
				{
					if (--inDegrees[edge.Key] == 0)
						ready.Enqueue(edge.Key);
				}
			}

			if (result.Count == nodes.Count)
				return result;

			// the nodes left are in a cycle or after one: walk back from one of them until a node repeats
			FindCycle(nodes.Where(n => inDegrees[n] > 0).ToList(), edges, inDegrees, out tasksInCycle, out dependenciesInCycle);
			return null;
		}

		#endregion // TopologicalSort

		#region Private Methods

		// the node a task's successors depend on: the finish of a summary, else the task
		private static Node GetOutNode(ProjectTask task)
		{
			return new Node(task, task.HasTasks);
		}

		private static void FindCycle(List<Node> remaining, Dictionary<Node, List<KeyValuePair<Node, ProjectTaskDependency>>> edges, Dictionary<Node, int> inDegrees,
			out ReadOnlyCollection<ProjectTask> tasksInCycle, out ReadOnlyCollection<ProjectTaskDependency> dependenciesInCycle)
		{
			HashSet<Node> remainingSet = new HashSet<Node>(remaining);

			// the edges into each remaining node from remaining nodes
			Dictionary<Node, KeyValuePair<Node, ProjectTaskDependency>> incoming = new Dictionary<Node, KeyValuePair<Node, ProjectTaskDependency>>();

			foreach (Node from in remaining)
			{
				foreach (KeyValuePair<Node, ProjectTaskDependency> edge in edges[from])
				{
					if (remainingSet.Contains(edge.Key) && !incoming.ContainsKey(edge.Key))
						incoming[edge.Key] = new KeyValuePair<Node, ProjectTaskDependency>(from, edge.Value);
				}
			}

			// every remaining node has an incoming edge from a remaining node, so walking back must repeat a node
			List<Node> path = new List<Node>();
			Dictionary<Node, int> positions = new Dictionary<Node, int>();
			Node current = remaining[0];

			while (!positions.ContainsKey(current))
			{
				positions[current] = path.Count;
				path.Add(current);
				current = incoming[current].Key;
			}

			List<ProjectTask> cycleTasks = new List<ProjectTask>();
			List<ProjectTaskDependency> cycleDependencies = new List<ProjectTaskDependency>();

			for (int i = positions[current]; i < path.Count; i++)
			{
				Node node = path[i];

				if (!cycleTasks.Contains(node.Task))
					cycleTasks.Add(node.Task);

				ProjectTaskDependency dependency = incoming[node].Value;

				if (dependency != null)
					cycleDependencies.Add(dependency);
			}

			// the walk went backwards: give the cycle in its own direction
			cycleTasks.Reverse();
			cycleDependencies.Reverse();

			tasksInCycle = new ReadOnlyCollection<ProjectTask>(cycleTasks);
			dependenciesInCycle = new ReadOnlyCollection<ProjectTaskDependency>(cycleDependencies);
		}

		#endregion // Private Methods
	}
}
