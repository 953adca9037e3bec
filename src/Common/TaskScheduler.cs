/*
 * Keeps one hidden Runner, made on the first CreateTask, whose list holds every pending task; each
 * frame its Update runs every task that has come due, earliest first. Kill removes pending tasks
 * by id. Due times are Unity's Time.time plus the delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// Runs actions once after a delay, on the game's loop, in the order they fall due.
    /// </summary>
    public static class TaskScheduler
    {
        private static Runner _runner;

        public static void CreateTask(Action action, float delay)
        {
            CreateTask(action, 0, delay);
        }

        public static void CreateTask(Action action, int id, float delay)
        {
            if (_runner == null)
            {
                _runner = new GameObject("TaskScheduler").AddComponent<Runner>();
            }
            // Tasks created without an id get id 0, so Kill(0) cancels all of them together.
            _runner.Tasks.Add(new Task { Action = action, Id = id, Time = Time.time + delay });
        }

        /// <summary>
        /// Cancels the tasks of that id that have not run yet.
        /// </summary>
        public static void Kill(int id)
        {
            if (_runner != null)
            {
                _runner.Tasks.RemoveAll(i => i.Id == id);
            }
        }

        private class Task
        {
            public Action Action;
            public int Id;
            public float Time;
        }

        private class Runner : MonoBehaviour
        {
            public readonly List<Task> Tasks = new List<Task>();

            public void Update()
            {
                // Each due task is removed before it runs and the search is repeated after it, so
                // an action can add or kill tasks. A task added with no delay runs in this same
                // Update, and tasks with the same time run in the order they were added, because
                // OrderBy is stable.
                var task = Tasks.OrderBy(i => i.Time).FirstOrDefault(i => i.Time <= UnityEngine.Time.time);
                while (task != null)
                {
                    Tasks.Remove(task);
                    task.Action();
                    task = Tasks.OrderBy(i => i.Time).FirstOrDefault(i => i.Time <= UnityEngine.Time.time);
                }
            }

            public void OnDestroy()
            {
                // Pending tasks go with the destroyed Runner, and the next CreateTask makes a new
                // one.
                _runner = null;
            }
        }
    }
}
