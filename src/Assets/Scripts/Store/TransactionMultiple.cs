/*
 * Groups several transactions into one. Excecute runs each in turn, Success fires once the count
 * of successes reaches the number of transactions, and any single failure raises Fail. The array
 * is rebuilt whenever Transactions is set, while the success counter carries over between calls.
 */
using UnityEngine;
using System.Collections;

namespace Market
{
	public class TransactionMultiple : ITransaction
	{
		public TransactionMultiple(System.Collections.Generic.IEnumerable<ITransaction> transactions)
		{
			m_successN = 0;
			SetTransactions(transactions);
		}

		// Interface
		public event TransactionHandler Success;
		public event TransactionHandler Fail;
		
		public float Price { get { return 0; } set {} }
		public float Quantity { get { return 0; } set {} }
		public Ticket Ticket { get { return null; } set {} }
		public Currency Exchange { get { return null; } set {} }
		public bool BuyOnce { get { return false; } set {} }

		// Own
		public ITransaction[] Transactions { 
			get { return m_transactions; } 
			set { SetTransactions (value); } 
		}
		/// <summary>
		/// Counts and then copies, so the sequence is enumerated twice and must yield the same
		/// elements both times.
		/// </summary>
		protected void SetTransactions(System.Collections.Generic.IEnumerable<ITransaction> transactions)
		{
			int cnt= 0;
			foreach (var trans in transactions)
			{
				cnt++;
			}
			m_transactions = new ITransaction[cnt];
			cnt = 0;
			foreach (var trans in transactions)
			{
				m_transactions[cnt++] = trans;
			}
		}

		
		public bool Excecute ()
		{
			bool b = true;
			foreach (var trans in m_transactions) {
				// Handlers are added on every call, so calling Excecute again subscribes them a
				// second time to each inner transaction.
				trans.Success+= TransactionSuccess;
				trans.Fail += TransactionFail;
				// Every transaction runs even after one returns false, and the result is true only
				// if all returned true; an empty array returns true without raising any event.
				if(! trans.Excecute()) b = false;
			}
			return b;
		}

		// Private
		private ITransaction[] m_transactions;
		private int m_successN;
		private void TransactionFail (ITransaction transaction)
		{
			if(Fail != null) Fail(this);
		}

		private void TransactionSuccess (ITransaction transaction)
		{
			m_successN++;
			// m_successN is never reset, so with 2 transactions Success fires on the 2nd success
			// and again on any later one.
			if(m_successN >= m_transactions.Length && Success != null) Success(this);
		}
	}
}
