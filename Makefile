# Builds the board stand-in (stubs/), the four projects, the example and the tests.
STUBS := $(CURDIR)/stubs/lib
export LD_LIBRARY_PATH := $(STUBS):$(LD_LIBRARY_PATH)

build: $(STUBS)/libPCI3702.so $(STUBS)/libPCI3701.so
	dotnet build tests/Tests.csproj
	dotnet build examples/BoardInfo/BoardInfo.csproj

$(STUBS)/lib%.so: stubs/board.c
	mkdir -p $(STUBS)
	gcc -shared -fPIC -O2 -DBOARD=$* $(if $(filter PCI3701,$*),-DPCI3701_ONLY) -o $@ $< -lpthread

test: build
	xvfb-run -a dotnet test tests/Tests.csproj --no-build

run: build
	cd TransducerSequence/bin/Debug && mono TransducerSequence.exe

example: build
	mono examples/BoardInfo/bin/Debug/BoardInfo.exe TransducerSequence/Utils/LVDT.dat

.PHONY: build test run example
