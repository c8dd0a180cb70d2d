-- Stand-in table of the ledger (another program): the journal rows it has taken as posted.
CREATE SCHEMA IF NOT EXISTS LEDGER;
CREATE TABLE LEDGER.POSTING (
	POSTINGKEY serial PRIMARY KEY,
	JRNLKEY integer NOT NULL UNIQUE,
	RUNKEY integer NOT NULL,
	ASSETKEY integer,
	BOOKCODE varchar(20),
	TRANSDATE timestamp,
	BUDGETNO varchar(50),
	DEBITCREDIT varchar(1),
	AMOUNT numeric(18,2),
	POSTEDDTTM timestamp NOT NULL
);
