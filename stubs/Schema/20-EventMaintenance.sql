-- Stand-in table of event maintenance: the handlers users attach to an event of a component class. CODE is an
-- expression over the properties of the argument the handler runs on (System.Data's expression syntax).
CREATE SCHEMA IF NOT EXISTS CORE;

CREATE TABLE CORE.EVENTHANDLER (
	HANDLERKEY serial PRIMARY KEY,
	OWNER varchar(200) NOT NULL,
	EVENTNAME varchar(100) NOT NULL,
	DISPNAME varchar(100) NOT NULL,
	CODE varchar(2000) NOT NULL
);
